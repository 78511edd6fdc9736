/*
 * Runs the main menu scene. On the first load in a session it redirects once to the splash scene.
 * Afterwards it places four sub-menus (settings, shop, tutorial and daily rewards) off-screen and
 * opens or closes them in response to clicks. Named buttons arrive through the static
 * BtnClick.OnBtnClick event and are dispatched by name in EvtOnBtnClick. A menu opens by moving it
 * to the origin and setting its Animator's bShowMenu flag. It closes by clearing that flag, then a
 * half-second coroutine moves it back to hidePos and sets BtnClick.bEnabled to true again. The
 * sound, music and alert toggles keep their icons in step with the Audio component and a
 * PlayerPrefs key.
 */
using Facebook.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GlavniMeni : MonoBehaviour
{
    /// <summary>
    /// Off-screen anchored position used to hide a sub-menu. Every menu is parked here at Start and
    /// again by its hide coroutine.
    /// </summary>
    private Vector2 hidePos = new Vector2(10000, 10000);

    #region LOGIC VARS

    /// <summary>
    /// Each flag is set when its menu opens and cleared only by that menu's hide coroutine after
    /// the delay. Update's Escape handling reads these flags to decide which menu to close.
    /// </summary>
    private bool bMenuShop = false;
    private bool bMenuSettings = false;
    private bool bMenuTutorial = false;
    private bool bMenuDailyRewards = false;

    /// <summary>
    /// Static, so the value survives scene loads. Only the first Awake in a session sees false and
    /// goes to the splash scene; any later load of this scene skips the redirect.
    /// </summary>
    public static bool bSplash = false;

    #endregion LOGIC VARS

    #region COMPONENTS

    /// <summary>
    /// Index of the visible tutorial page, from 0 to 2. Reaching 3 in btnTutorialNextClick closes
    /// the tutorial.
    /// </summary>
    private int tutNo = 0;
    private RectTransform MenuSettings;
    private RectTransform MenuShop;
    private RectTransform MenuTutorial;
    private RectTransform MenuDailyRewards;

    private Audio audio;

    private Text lblFB;
    private Image btnFBImage;
    private Image imgSFX;
    private Image imgAlerts;
    private Image imgMusic;

    public Text btnFBtext;
    public Sprite imgON;
    public Sprite imgOFF;

    public Sprite imgON_music;
    public Sprite imgOFF_music;

    public Sprite imgON_alert;
    public Sprite imgOFF_alert;

    private Image imgTut1;
    private Image imgTut2;
    private Image imgTut3;

    /// <summary>
    /// Mirrors the PlayerPrefs key "MusicAlert", where 1 means on. It is loaded in Start and
    /// written back on each toggle.
    /// </summary>
    private bool bAlerts = false;

    private FB_Utils fbUtils;

    private Shop shop;
    public GameObject btnShop;

    #endregion COMPONENTS

    private void Awake()
    {
        // bSplash is set before the load, so the redirect happens once per session.
        if (bSplash == false)
        {
            bSplash = true;
            Application.LoadLevel("splashScreen");
            return;
        }
    }

    // Use this for initialization
    private void Start()
    {
        #region ALERTS

        //Ugasi ili upali alerte
        if (PlayerPrefs.HasKey("MusicAlert"))
        {
            // Any stored value other than 1 counts as off.
            if (PlayerPrefs.GetInt("MusicAlert") == 1)
            {
                bAlerts = true;
            }
            else
            {
                bAlerts = false;
            }
        }
        else
        {
            // On first run the key is created as 0, and bAlerts keeps its default of false.
            PlayerPrefs.SetInt("MusicAlert", 0);
            PlayerPrefs.Save();
        }

        #endregion ALERTS

        shop = gameObject.GetComponent<Shop>();

        #region COMPONENTS

        // Each sub-menu is found by path under the Canvas object and parked at hidePos. It stays
        // out of view until an open handler moves it to Vector2.zero.
        MenuSettings = GameObject.Find("Canvas").transform.FindChild("MenuSettings").GetComponent<RectTransform>();
        MenuShop = GameObject.Find("Canvas").transform.FindChild("MenuShop").GetComponent<RectTransform>();
        MenuTutorial = GameObject.Find("Canvas").transform.FindChild("MenuTutorial").GetComponent<RectTransform>();
        MenuDailyRewards = GameObject.Find("Canvas").transform.FindChild("MenuDailyRewards").GetComponent<RectTransform>();
        MenuSettings.anchoredPosition = hidePos;
        MenuShop.anchoredPosition = hidePos;
        MenuTutorial.anchoredPosition = hidePos;
        MenuDailyRewards.anchoredPosition = hidePos;

        // The tutorial shows one image at a time by making the other two fully transparent (alpha
        // 0). Page 1 is visible to start.
        imgTut1 = GameObject.Find("Canvas").transform.FindChild("MenuTutorial/BG/Panel").FindChild("imgTut1").GetComponent<Image>();
        imgTut2 = GameObject.Find("Canvas").transform.FindChild("MenuTutorial/BG/Panel").FindChild("imgTut2").GetComponent<Image>();
        imgTut3 = GameObject.Find("Canvas").transform.FindChild("MenuTutorial/BG/Panel").FindChild("imgTut3").GetComponent<Image>();

        imgTut1.color = Color.white;
        imgTut2.color = new Color(0, 0, 0, 0);
        imgTut3.color = new Color(0, 0, 0, 0);

        fbUtils = GameObject.Find("FB").GetComponent<FB_Utils>();
        btnFBImage = GameObject.Find("Canvas").transform.FindChild("MenuSettings/BG/Panel").FindChild("btnFB").GetComponent<Image>();

        PodesiFBDumice();

        imgSFX = GameObject.Find("imgSFX").GetComponent<Image>();
        imgMusic = GameObject.Find("imgMusic").GetComponent<Image>();
        imgAlerts = GameObject.Find("imgAlerts").GetComponent<Image>();

        // Removed in OnDestroy and also when btnPlay is clicked. The event is static, so a stale
        // subscription would keep calling this menu.
        BtnClick.OnBtnClick += EvtOnBtnClick;

        audio = GameObject.Find("AUDIO").GetComponent<Audio>();

        btnShop.SetActive(false);

        // Reads the audio field, so it must run after the field is assigned above.
        PodesiDugmice();

        #endregion COMPONENTS
    }

    private void OnDestroy()
    {
        BtnClick.OnBtnClick -= EvtOnBtnClick;
    }

    /// <summary>
    /// Sets the music, sound and alert icons from the Audio flags and bAlerts. Each toggle handler
    /// below repeats the matching branch after flipping its flag.
    /// </summary>
    private void PodesiDugmice()
    {
        if (audio.MusicEnabled)
        {
            imgMusic.sprite = imgON_music;
        }
        else
        {
            imgMusic.sprite = imgOFF_music;
        }
        if (audio.FXEnabled)
        {
            imgSFX.sprite = this.imgON;
        }
        else
        {
            imgSFX.sprite = this.imgOFF;
        }

        if (bAlerts)
        {
            imgAlerts.sprite = imgON_alert;
        }
        else
        {
            imgAlerts.sprite = imgOFF_alert;
        }
    }

    #region WORKING METHODS

    /// <summary>
    /// Does nothing while BtnClick.bEnabled is false. The tutorial and settings cases clear that
    /// flag here, and the hide coroutines set it back, so clicks behind an open menu are ignored.
    /// Unlisted names and "btnShop" take no action. btnPlay unsubscribes first, so no further
    /// button events reach this menu while the next scene loads.
    /// </summary>
    private void EvtOnBtnClick(GameObject _button)
    {
        if (BtnClick.bEnabled == false)
        {
            return;
        }
        switch (_button.transform.name)
        {
            case "btnPlay":
                BtnClick.OnBtnClick -= EvtOnBtnClick;
                btnPlayClick();
                break;

            case "btnTutorial":
                BtnClick.bEnabled = false;
                btnTutorialClick();
                break;

            case "btnLike":
                btnLikeClick();
                break;

            case "btnSettings":
                BtnClick.bEnabled = false;
                btnSettingsClick();
                break;

            case "btnShop":
                break;

            case "btnMoreGames":
                btnMoreGamesClick();
                break;
        }
    }

    private void Update()
    {
        // Each press closes only one menu, checked in the order shop, settings, tutorial, daily
        // rewards. With none open, it requests an ad with the "Exit" placement.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (bMenuShop == true)
            {
                btnShopCloseClick();
            }
            else if (bMenuSettings == true)
            {
                btnSettingsCloseClick();
            }
            else if (bMenuTutorial == true)
            {
                btnTutorialCloseClick();
            }
            else if (bMenuDailyRewards == true)
            {
                btnCollectClick();
            }
            else
            {
                ZenvirixCMS.Instance.ShowAd("Exit");
            }

            audio.PlayBtnClick();
        }
    }

    public void btnPlayClick()
    {
        // Hides the banner before loading the room selection scene.
        ZenvirixCMS.Instance.HideBanner();
        audio.PlayBtnClick();
        Application.LoadLevel("room_select");
		ClickCounter.ClickedOnBtn();
    }

    /// <summary>
    /// Resets to page 1 on every open, so reopening the tutorial starts over.
    /// </summary>
    public void btnTutorialClick()
    {
        imgTut1.color = Color.white;
        imgTut2.color = new Color(0, 0, 0, 0);
        imgTut3.color = new Color(0, 0, 0, 0);

        tutNo = 0;
        bMenuTutorial = true;
        MenuTutorial.anchoredPosition = Vector2.zero;
        MenuTutorial.GetComponent<Animator>().SetBool("bShowMenu", true);
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    /// <summary>
    /// Requests a "Back" ad. bMenuTutorial and BtnClick.bEnabled are restored only after
    /// HideTutorial's delay.
    /// </summary>
    public void btnTutorialCloseClick()
    {
        MenuTutorial.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideTutorial());
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        ZenvirixCMS.Instance.ShowAd("Back");
    }

    /// <summary>
    /// Each press advances one page. From tutNo 0 the first press gives 1 and shows imgTut2, the
    /// second gives 2 and shows imgTut3, and the third gives 3 and closes.
    /// </summary>
    public void btnTutorialNextClick()
    {
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();

        tutNo++;
        if (tutNo == 1)
        {
            imgTut1.color = new Color(0, 0, 0, 0);
            imgTut2.color = Color.white;
            imgTut3.color = new Color(0, 0, 0, 0);
        }
        if (tutNo == 2)
        {
            imgTut1.color = new Color(0, 0, 0, 0);
            imgTut2.color = new Color(0, 0, 0, 0);
            imgTut3.color = Color.white;
        }
        if (tutNo == 3)
        {
            btnTutorialCloseClick();
        }
    }

    public void btnLikeClick()
    {
        Application.OpenURL("https://www.facebook.com/pages/Example-Page/000000000000000");
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    /// <summary>
    /// This method does not clear BtnClick.bEnabled itself; EvtOnBtnClick does that before calling
    /// it.
    /// </summary>
    public void btnSettingsClick()
    {
        this.bMenuSettings = true;
        MenuSettings.anchoredPosition = Vector2.zero;
        MenuSettings.GetComponent<Animator>().SetBool("bShowMenu", true);
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnSettingsCloseClick()
    {
        MenuSettings.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideSettings());
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        ZenvirixCMS.Instance.ShowAd("Back");
    }

    /// <summary>
    /// The 0.5 s wait lets the close animation play before the menu is moved off-screen and button
    /// events are re-enabled.
    /// </summary>
    private IEnumerator HideSettings()
    {
        yield return new WaitForSeconds(0.5f);
        MenuSettings.anchoredPosition = hidePos;
        this.bMenuSettings = false;
        BtnClick.bEnabled = true;
    }

    /// <summary>
    /// Opens the shop without a click sound and without changing BtnClick.bEnabled. The "btnShop"
    /// case in EvtOnBtnClick does not call it.
    /// </summary>
    public void btnShopClick()
    {
        this.bMenuShop = true;
        MenuShop.anchoredPosition = Vector2.zero;
        MenuShop.GetComponent<Animator>().SetBool("bShowMenu", true);
    }

    public void btnMoreGamesClick()
    {
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();

        string link = "https://play.google.com/store/apps/developer?id=Example+Developer";

		Application.OpenURL(link);
    }

    public void btnSoundClick()
    {
        // Flips the effects flag on Audio, then shows the matching icon, using the same branch as
        // PodesiDugmice.
        audio.FXEnabled = !audio.FXEnabled;
        if (audio.FXEnabled)
        {
            imgSFX.sprite = imgON;
        }
        else
        {
            imgSFX.sprite = imgOFF;
        }
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnMusicClick()
    {
        audio.MusicEnabled = !audio.MusicEnabled;
        if (audio.MusicEnabled)
        {
            imgMusic.sprite = imgON_music;
        }
        else
        {
            imgMusic.sprite = imgOFF_music;
        }
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnAlertsClick()
    {
        bAlerts = !bAlerts;
        if (bAlerts)
        {
            imgAlerts.sprite = imgON_alert;
        }
        else
        {
            imgAlerts.sprite = imgOFF_alert;
        }

        // Save writes the choice to disk now rather than at quit.
        PlayerPrefs.SetInt("MusicAlert", bAlerts ? 1 : 0);
        PlayerPrefs.Save();

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnFBClick()
    {
        // Whether this logs in or logs out depends on FB.IsLoggedIn at the moment of the click.
        if (!FB.IsLoggedIn)
            fbUtils.CallFBLogin();
        else
            fbUtils.CallFBLogout();

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnRestoreClick()
    {
        // Restore and both purchases are handed to the CMS singleton. Unlike the other handlers,
        // they do not call ClickCounter.
        ZenvirixCMS.Instance.Restore();
        audio.PlayBtnClick();
    }

    public void btnBuyRemoveAdsClick()
    {
        audio.PlayBtnClick();
        ZenvirixCMS.Instance.BuyRemoveAds();
    }

    public void btnBuyUnlockAllItemsClick()
    {
        audio.PlayBtnClick();
        ZenvirixCMS.Instance.BuyUnlockAll();
    }

    /// <summary>
    /// Unlike the settings and tutorial close handlers, this one requests no "Back" ad.
    /// </summary>
    public void btnShopCloseClick()
    {
        MenuShop.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideShop());
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    private IEnumerator HideShop()
    {
        yield return new WaitForSeconds(0.5f);
        MenuShop.anchoredPosition = hidePos;
        bMenuShop = false;
        BtnClick.bEnabled = true;
    }

    private IEnumerator HideTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        MenuTutorial.anchoredPosition = hidePos;
        bMenuTutorial = false;
        BtnClick.bEnabled = true;
    }

    private void PodesiFBDumice()
    {
        // The label names the action the button will take next.
        if (FB.IsLoggedIn)
        {
            btnFBtext.text = "FB LOG OUT";
        }
        else
        {
            btnFBtext.text = "FB LOG IN";
        }
    }

    #endregion WORKING METHODS

    #region DAILY REWARDS

    /// <summary>
    /// Public entry point for the daily reward popup. It clears BtnClick.bEnabled itself because it
    /// is not routed through EvtOnBtnClick.
    /// </summary>
    public void showDailyRewards()
    {
        bMenuDailyRewards = true;
        MenuDailyRewards.anchoredPosition = Vector2.zero;
        MenuDailyRewards.GetComponent<Animator>().SetBool("bShowMenu", true);

        BtnClick.bEnabled = false;
    }

    /// <summary>
    /// Also acts as the Escape action while the popup is open. Button events are re-enabled later,
    /// in HideDailyRewards.
    /// </summary>
    public void btnCollectClick()
    {
        MenuDailyRewards.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideDailyRewards());
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    private IEnumerator HideDailyRewards()
    {
        yield return new WaitForSeconds(0.5f);
        MenuDailyRewards.anchoredPosition = hidePos;
        bMenuDailyRewards = false;
        BtnClick.bEnabled = true;
    }

    #endregion DAILY REWARDS
}
