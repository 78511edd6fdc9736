/*
 * xUnit tests that drive the game through Host by sending commands by name. They check
 * Host.Status, panel positions, PlayerPrefs and the lines the stubs print to the console. Each
 * test starts with PlayerPrefs reset in a temporary data folder and with console output captured.
 * StartGame clears the game's static fields but keeps PlayerPrefs, so calling it a second time
 * plays a relaunch of the app. Parallel runs are turned off because all tests share the same
 * statics and the same prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor runs before every test.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The tests encrypt and decrypt the saved "data" record with this value, so it must match the
    /// secret the game uses for that record.
    /// </summary>
    private const string Password = "YOUR_ENCRYPTION_PASSWORD";
    /// <summary>
    /// Every Debug.Log line lands here, including sounds, ad calls, URLs and store answers, so
    /// tests can search it.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // This must be set before the reset, because the PlayerPrefs file path is built from
        // dataPath. It keeps test prefs and screenshots out of the real game folder.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "DollHouseTests");
        HelpTest.ResetPlayerPrefs();
        Console.SetOut(output);
    }

    // The game started anew, with the static state of a new process; PlayerPrefs are kept.
    private static void StartGame()
    {
        GlavniMeni.bSplash = false;
        BtnClick.bEnabled = true;
        // Clears the private static OnBtnClick field so nothing from a previous start carries into
        // this one.
        typeof(BtnClick).GetField("OnBtnClick", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        DailyRewards.nagrada = 0;
        MenuItems.mitd.Clear();
        MenuItems.bAllItemsUnlocked = false;
        Interfejs.SelectedRoom = 0;
        // Only the fields listed above are reset, while PlayerPrefs and ClickCounter.clicks keep
        // their values across starts.
        Host.Start();
    }

    // A start that collects the day's reward first, as a player does.
    private static void StartMenu()
    {
        StartGame();
        // Collecting closes the reward panel and sets bEnabled again, which is the state most menu
        // tests need.
        Host.Command("btnCollectClick");
    }

    private static bool Open(string panel)
    {
        // A panel counts as open when its x position is 0, since panels are shown and hidden by
        // position. Find skips inactive objects, so a missing panel throws here.
        return GameObject.Find(panel).GetComponent<RectTransform>().anchoredPosition.x == 0;
    }

    private static MenuItemData Item(string name)
    {
        // Picks the menu from the two digits after the first letter; for example "M02_04" gives
        // menu 2, and then the item is looked up by its full name.
        return new MenuItems().ReturmMenu(int.Parse(name.Substring(1, 2)))[name];
    }

    private static string Today(int days)
    {
        DateTime day = DateTime.Today.AddDays(days);
        // Builds the date part of the saved record as year_month_day_ with the month and day not
        // padded.
        return "DailyRewards:" + day.Year + "_" + day.Month + "_" + day.Day + "_";
    }

    [Fact]
    public void StartGoesThroughTheSplashToTheMenuWithItsPanelsHidden()
    {
        StartGame();
        // The second start falls on the same day as the first, so no reward panel opens and the
        // status shows panel=none.
        StartGame();
        Assert.True(GlavniMeni.bSplash);
        Assert.Equal("main_menu panel=none SFX=imgON Music=imgON_music Alerts=imgOFF_alert FB=\"FB LOG IN\" bEnabled=True", Host.Status());
        Assert.Null(GameObject.Find("btnShop"));

        Application.LoadLevel("splashScreen");
        Host.Start();
        Host.Command("btnLike");
        // One "OpenURL:" line in the output splits it into two pieces, so exactly one page was
        // opened from the splash scene.
        Assert.Equal(2, output.ToString().Split("OpenURL:").Length);
    }

    [Fact]
    public void PlayHidesTheBannerLoadsRoomSelectAndCountsTheClick()
    {
        StartMenu();
        // The count is read first because this static keeps its value through every earlier test.
        int clicks = ClickCounter.clicks;
        Host.Command("btnPlay");
        Assert.Contains("CMS: HideBanner", output.ToString());
        Assert.Equal("room_select", Application.loadedLevelName);
        Assert.Equal(clicks + 1, ClickCounter.clicks);
    }

    [Fact]
    public void TutorialShowsItsThreeImagesThenClosesWithTheBackAd()
    {
        StartMenu();
        foreach (string image in new[] { "imgTut1", "imgTut2", "imgTut3" })
        {
            // The first image opens with btnTutorial, and each later one with the Next button.
            Host.Command(image == "imgTut1" ? "btnTutorial" : "btnTutorialNextClick");
            Assert.True(Open("MenuTutorial"));
            Assert.Equal(Color.white, GameObject.Find(image).GetComponent<Image>().color);
            // Exactly one of the three tutorial images may be visible at a time.
            Assert.Equal(1, new[] { "imgTut1", "imgTut2", "imgTut3" }.Count(i => GameObject.Find(i).GetComponent<Image>().color.a > 0));
        }
        // A fourth Next, after the last image, closes the tutorial.
        Host.Command("btnTutorialNextClick");
        Assert.False(Open("MenuTutorial"));
        Assert.True(BtnClick.bEnabled);
        Assert.Contains("CMS: ShowAd Back", output.ToString());

        Host.Command("btnTutorial");
        Host.Command("btnTutorialCloseClick");
        Assert.False(Open("MenuTutorial"));
        Assert.True(BtnClick.bEnabled);
    }

    [Fact]
    public void SettingsOpenIgnoreTheMenuButtonsAndCloseWithTheBackAd()
    {
        StartMenu();
        Host.Command("btnSettings");
        Assert.True(Open("MenuSettings"));
        Assert.False(BtnClick.bEnabled);
        // While settings are open and bEnabled is false, these menu buttons must do nothing.
        Host.Command("btnTutorial");
        Host.Command("btnPlay");
        Assert.False(Open("MenuTutorial"));
        Assert.Equal("main_menu", Application.loadedLevelName);

        Host.Command("btnSettingsCloseClick");
        Assert.False(Open("MenuSettings"));
        Assert.True(BtnClick.bEnabled);
        Assert.Contains("CMS: ShowAd Back", output.ToString());
    }

    [Fact]
    public void SoundEffectsOffSilenceTheClickUntilTurnedOnAgain()
    {
        StartMenu();
        Host.Command("btnSoundClick");
        // The trailing space makes the match exact, so "imgOFF" cannot be the start of a longer
        // name.
        Assert.Contains("SFX=imgOFF ", Host.Status());
        // Clears the captured output so only what the like press prints is checked.
        output.GetStringBuilder().Clear();
        Host.Command("btnLike");
        Assert.DoesNotContain("Sound:", output.ToString());

        // A relaunch reads the saved choice back, so effects stay off.
        StartGame();
        Assert.Contains("SFX=imgOFF ", Host.Status());
        Host.Command("btnSoundClick");
        Assert.Contains("SFX=imgON ", Host.Status());
        // With effects back on, the click sound prints its object's name.
        Assert.Contains("Sound: BtnClick", output.ToString());
    }

    [Fact]
    public void MusicOffMutesTheMusicFromTheNextStartToo()
    {
        StartMenu();
        Audio audio = GameObject.Find("AUDIO").GetComponent<Audio>();
        Assert.False(audio.music.mute);
        Host.Command("btnMusicClick");
        Assert.Contains("Music=imgOFF_music ", Host.Status());
        Assert.True(audio.music.mute);

        StartGame();
        // The AUDIO object is looked up again after the restart instead of reusing the earlier
        // reference.
        audio = GameObject.Find("AUDIO").GetComponent<Audio>();
        Assert.Contains("Music=imgOFF_music ", Host.Status());
        Assert.True(audio.music.mute);
        Host.Command("btnMusicClick");
        Assert.Contains("Music=imgON_music ", Host.Status());
        Assert.False(audio.music.mute);
    }

    [Fact]
    public void AlertsAreSavedAndLastToTheNextStart()
    {
        StartMenu();
        Assert.Equal(0, PlayerPrefs.GetInt("MusicAlert"));
        Host.Command("btnAlertsClick");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicAlert"));

        StartGame();
        Assert.Contains("Alerts=imgON_alert ", Host.Status());
        Host.Command("btnAlertsClick");
        Assert.Contains("Alerts=imgOFF_alert ", Host.Status());
        Assert.Equal(0, PlayerPrefs.GetInt("MusicAlert"));
    }

    [Fact]
    public void FacebookLogsInAndOutAndTheLabelFollowsAtTheNextStart()
    {
        StartMenu();
        Host.Command("btnFBClick");
        // The label still reads LOG IN right after logging in; it changes only at the next start.
        Assert.Contains("FB=\"FB LOG IN\"", Host.Status());
        StartGame();
        Assert.Contains("FB=\"FB LOG OUT\"", Host.Status());
        Host.Command("btnFBClick");
        StartGame();
        Assert.Contains("FB=\"FB LOG IN\"", Host.Status());
    }

    [Fact]
    public void LikeAndMoreGamesOpenTheirPages()
    {
        StartMenu();
        Host.Command("btnLike");
        Host.Command("btnMoreGames");
        // Only the start of each address is checked.
        Assert.Contains("OpenURL: https://www.facebook.com/pages/", output.ToString());
        Assert.Contains("OpenURL: https://play.google.com/store/", output.ToString());
    }

    [Fact]
    public void ShopOpensAndCloses()
    {
        StartMenu();
        Host.Command("btnShopClick");
        Assert.True(Open("MenuShop"));
        Host.Command("btnShopCloseClick");
        Assert.False(Open("MenuShop"));
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndUnlockNothing()
    {
        StartMenu();
        Host.Command("btnRestoreClick");
        Host.Command("btnBuyRemoveAdsClick");
        Host.Command("btnBuyUnlockAllItemsClick");
        Assert.Contains("CMS: Restore found no purchase", output.ToString());
        Assert.Contains("CMS: BuyRemoveAds not paid", output.ToString());
        Assert.Contains("CMS: BuyUnlockAll not paid", output.ToString());
        Assert.False(MenuItems.bAllItemsUnlocked);
        // M02_04 is a doll the tests expect to stay locked until everything is unlocked.
        Assert.True(Item("M02_04").Locked);
    }

    [Fact]
    public void EscapeClosesShopSettingsTutorialDailyRewardsInThatOrderThenShowsTheExitAd()
    {
        StartMenu();
        Host.Command("btnTutorial");
        Host.Command("btnSettingsClick");
        Host.Command("btnShopClick");
        // Reopens the reward panel that StartMenu collected and closed.
        Host.Command("showDailyRewards");
        string[] panels = { "MenuShop", "MenuSettings", "MenuTutorial", "MenuDailyRewards" };
        for (int i = 0; i < panels.Length; i++)
        {
            Host.Command("Escape");
            // After Escape number i+1, the open panels are exactly those after index i. For
            // example, after the first Escape only settings, tutorial and rewards remain open.
            Assert.Equal(panels.Skip(i + 1).ToArray(), panels.Where(Open).ToArray());
        }
        Assert.DoesNotContain("CMS: ShowAd Exit", output.ToString());
        // The fifth Escape finds no panel open and shows the exit ad instead.
        Host.Command("Escape");
        Assert.Contains("CMS: ShowAd Exit", output.ToString());
    }

    [Fact]
    public void DailyRewardsGiveTheNextRewardOnceADay()
    {
        StartGame();
        // With freshly reset prefs, the first start gives reward 1, opens its panel and blocks the
        // menu buttons.
        Assert.Equal(1, DailyRewards.nagrada);
        Assert.True(Open("MenuDailyRewards"));
        Assert.False(BtnClick.bEnabled);
        Host.Command("btnCollectClick");
        Assert.False(Open("MenuDailyRewards"));
        Assert.True(BtnClick.bEnabled);

        StartGame();
        Assert.Equal(1, DailyRewards.nagrada);
        Assert.False(Open("MenuDailyRewards"));

        // Fakes a record from yesterday at reward 3, in the form "AllItems", then the date part,
        // then the count and "@".
        PlayerPrefs.SetString("data", Crypto.EncryptStringAES("AllItems" + Today(-1) + "3@", Password));
        StartGame();
        // The next day's start moves the reward to 4 and saves today's date with 4.
        Assert.Equal(4, DailyRewards.nagrada);
        Assert.True(Open("MenuDailyRewards"));
        Assert.Equal("AllItems" + Today(0) + "4@", Crypto.DecryptStringAES(PlayerPrefs.GetString("data"), Password));
        // At reward 4 the first four dolls of menu 1 are open and the fifth is still locked.
        Assert.False(Item("M01_04").Locked);
        Assert.True(Item("M01_05").Locked);
    }

    [Fact]
    public void DailyRewardsAllFinishedUnlocksEveryDollWithNoPanel()
    {
        StartMenu();
        HelpTest.DailyRewardAllFinished();
        StartGame();
        // Once every reward is finished, the count stays at 7, no panel opens and every doll of
        // menu 1 is unlocked.
        Assert.Equal(7, DailyRewards.nagrada);
        Assert.False(Open("MenuDailyRewards"));
        Assert.All(new MenuItems().ReturmMenu(1).Values, item => Assert.False(item.Locked));
    }

    [Fact]
    public void CarouselStartsOnTheSelectedRoomStepsWrapsAndSnapsADrag()
    {
        StartMenu();
        // Room 1 is expected to select button 0, so rooms count from one and buttons from zero.
        Interfejs.SelectedRoom = 1;
        Host.Command("btnPlay");
        ScrollRectSnap snap = GameObject.Find("ScrollRect").GetComponent<ScrollRectSnap>();
        string[] commands = { "Previous", "Next", "Next", "drag:-3", "drag:3", "drag:1" };
        // Previous from button 0 wraps to 5, and Next from 5 wraps to 0. A drag of -3 moves
        // forward, a drag of 3 moves back, and a drag of 1 snaps back to the same button.
        int[] buttons = { 0, 5, 0, 1, 2, 1, 1 };
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i > 0)
            {
                Host.Command(commands[i - 1]);
            }
            Assert.Equal(buttons[i], snap.GetCurrentButtonIndex());
            // The selected button must end up centred at x 0, checked to two decimal places.
            Assert.Equal(0, snap.btns[buttons[i]].GetComponent<RectTransform>().position.x, 2);
        }
    }

    [Fact]
    public void CatalogueListsAMenuAndLocksTheDollsByTheRewards()
    {
        // No start is run here, so the statics the catalogue reads are set by hand.
        MenuItems.mitd.Clear();
        MenuItems.bAllItemsUnlocked = false;
        DailyRewards.nagrada = 3;
        MenuItems items = new MenuItems();
        // Menu 3 must list exactly M03_01 through M03_30, in that order.
        Assert.Equal(Enumerable.Range(1, 30).Select(i => "M03_" + i.ToString("00")), items.ReturmMenu(3).Keys);
        Assert.False(Item("M01_03").Locked);
        Assert.True(Item("M01_04").Locked);
        Assert.True(Item("M02_04").Locked);

        MenuItems.bAllItemsUnlocked = true;
        // Setting the flag alone is not enough; the items already built must be refreshed.
        MenuItems.RefreshLocked();
        Assert.False(Item("M02_04").Locked);
        Assert.False(Item("M01_04").Locked);
        Assert.Equal("M01_03", MenuItems.ReturnDollImage());
        // Put back because this static outlives the test.
        MenuItems.bAllItemsUnlocked = false;
    }

    [Fact]
    public void ResetPlayerPrefsForgetsEverySetting()
    {
        StartMenu();
        Host.Command("btnSoundClick");
        Host.Command("btnAlertsClick");
        HelpTest.ResetPlayerPrefs();
        StartGame();
        // After the reset, a start looks like a first install, with the reward panel open and
        // buttons disabled.
        Assert.Equal("main_menu panel=MenuDailyRewards SFX=imgON Music=imgON_music Alerts=imgOFF_alert FB=\"FB LOG IN\" bEnabled=False", Host.Status());
    }

    [Fact]
    public void UnlockAllWritesTheEncryptedRecordButUnlocksNothing()
    {
        HelpTest.UnlockAll();
        // The record holds only "AllItems", with no date part or count.
        Assert.Equal("AllItems", Crypto.DecryptStringAES(PlayerPrefs.GetString("data"), Password));
        StartMenu();
        Assert.True(Item("M02_04").Locked);
    }

    [Fact]
    public void SaveScreenShootWritesAPlaceholderUnderDataSave()
    {
        string folder = Path.Combine(Application.dataPath, "DataSave");
        if (Directory.Exists(folder))
        {
            // The folder is emptied first so that Single sees only the file this call writes.
            Directory.Delete(folder, true);
        }
        HelpTest.SaveScreenShoot();
        Assert.Matches("scr_[0-9_]+\\.png$", Assert.Single(Directory.GetFiles(folder)));
    }
}
