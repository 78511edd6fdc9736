/*
 * Forwards login and logout from a scene component to the static FB class.
 */
using Facebook.Unity;
using UnityEngine;

public class FB_Utils : MonoBehaviour
{
    public void CallFBLogin()
    {
        FB.LogInWithReadPermissions();
    }

    public void CallFBLogout()
    {
        FB.LogOut();
    }
}
