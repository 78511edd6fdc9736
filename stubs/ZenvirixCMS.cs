// Stands in for ZenvirixCMS, the maker's ads and in-app purchases: not rebuilt. It prints what it is asked;
// no ad is shown, a purchase always answers unpaid and a restore finds nothing.
using UnityEngine;

public class ZenvirixCMS
{
    public static readonly ZenvirixCMS Instance = new ZenvirixCMS();

    public void ShowAd(string placement)
    {
        Debug.Log("CMS: ShowAd " + placement);
    }

    public void HideBanner()
    {
        Debug.Log("CMS: HideBanner");
    }

    public void Restore()
    {
        Debug.Log("CMS: Restore found no purchase");
    }

    public void BuyRemoveAds()
    {
        Debug.Log("CMS: BuyRemoveAds not paid");
    }

    public void BuyUnlockAll()
    {
        Debug.Log("CMS: BuyUnlockAll not paid");
    }
}
