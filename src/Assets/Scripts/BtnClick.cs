/*
 * Passes each click to the OnBtnClick subscribers along with the clicked object; with no
 * subscriber, a click does nothing.
 */
using UnityEngine;

public class BtnClick : MonoBehaviour
{
    public static event System.Action<GameObject> OnBtnClick;
    public static bool bEnabled = true;

    public void OnClick()
    {
        if (OnBtnClick != null)
        {
            OnBtnClick(gameObject);
        }
    }
}
