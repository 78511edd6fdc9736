// Stands in for the Facebook SDK's Facebook.Unity: sign-in is not rebuilt. Logging in always succeeds,
// and the login is kept in PlayerPrefs, as the SDK keeps its token on the device, to the next start.
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn
        {
            get { return PlayerPrefs.GetInt("FB.IsLoggedIn") == 1; }
        }

        public static void LogInWithReadPermissions()
        {
            SetLoggedIn(1);
        }

        public static void LogOut()
        {
            SetLoggedIn(0);
        }

        private static void SetLoggedIn(int loggedIn)
        {
            PlayerPrefs.SetInt("FB.IsLoggedIn", loggedIn);
            PlayerPrefs.Save();
            Debug.Log("FB: IsLoggedIn " + IsLoggedIn);
        }
    }
}
