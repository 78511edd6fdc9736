// Plays Unity's part: builds the scenes that the game's scripts look up, calls Awake, Start and Update,
// and delivers clicks and keys. Each argument is a command; see the README.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Commands run in argument order once the main menu is loaded, and each prints its own status,
    /// so a status is printed here only when there are no arguments.
    /// </summary>
    public static void Main(string[] args)
    {
        Start();
        foreach (string command in args)
        {
            Command(command);
        }
        if (args.Length == 0)
        {
            Console.WriteLine(Status());
        }
    }

    public static void Start()
    {
        LoadLevel("main_menu");
    }

    public static void Command(string command)
    {
        // The lookup runs before any branch but is used only by the button branch, so a command
        // such as "btnPlay" clicks that object when it has a BtnClick.
        GameObject button = GameObject.Find(command);
        // Branches are tried in order, so a prefix command or a matching button comes before the
        // broadcast; anything left over is sent to every object as a method name.
        if (command == "Escape")
        {
            Input.keyDown = KeyCode.Escape;
        }
        else if (command.StartsWith("drag:"))
        {
            ScrollRectSnap snap = GameObject.Find("ScrollRect").GetComponent<ScrollRectSnap>();
            snap.StartDrag();
            // The text after "drag:" is added to the panel's x between StartDrag and EndDrag, so
            // "drag:-15" moves it from 20 to 5; a non-number makes float.Parse throw.
            snap.panel.anchoredPosition = new Vector2(snap.panel.anchoredPosition.x + float.Parse(command.Substring(5)), snap.panel.anchoredPosition.y);
            snap.EndDrag();
        }
        else if (command.StartsWith("menu:"))
        {
            // For "menu:2", ReturmMenu gets 2, and each entry prints its key followed by locked or
            // unlocked.
            foreach (KeyValuePair<string, MenuItemData> item in new MenuItems().ReturmMenu(int.Parse(command.Substring(5))))
            {
                Console.WriteLine(item.Key + (item.Value.Locked ? " locked" : " unlocked"));
            }
        }
        else if (command.StartsWith("HelpTest."))
        {
            // Calls the public static method named after "HelpTest." with no arguments; a name
            // that matches none makes GetMethod return null, so Invoke throws.
            typeof(HelpTest).GetMethod(command.Substring(9)).Invoke(null, null);
        }
        else if (button != null && button.GetComponent<BtnClick>() != null)
        {
            button.GetComponent<BtnClick>().OnClick();
        }
        else
        {
            SendToAll(command);
        }
        // Frames run before the status so that Update reactions and level loads have taken effect.
        Settle();
        Console.WriteLine(Status());
    }

    // The level, the open panel, the settings icons, the FB label and BtnClick.bEnabled; in room select, the carousel.
    public static string Status()
    {
        if (Application.loadedLevelName == "room_select")
        {
            ScrollRectSnap snap = GameObject.Find("ScrollRect").GetComponent<ScrollRectSnap>();
            return "room_select button=" + snap.GetCurrentButtonIndex() + " panel.x=" + snap.panel.anchoredPosition.x.ToString("0.00");
        }
        string open = "none";
        foreach (string panel in new[] { "MenuSettings", "MenuShop", "MenuTutorial", "MenuDailyRewards" })
        {
            // A panel counts as open when its x is exactly 0; if several are, the last one in the
            // list is reported.
            if (GameObject.Find(panel).GetComponent<RectTransform>().anchoredPosition.x == 0)
            {
                open = panel;
            }
        }
        return Application.loadedLevelName + " panel=" + open + " SFX=" + Sprite("imgSFX") + " Music=" + Sprite("imgMusic") + " Alerts=" + Sprite("imgAlerts")
            + " FB=\"" + GameObject.Find("GlavniMeni").GetComponent<GlavniMeni>().btnFBtext.text + "\" bEnabled=" + BtnClick.bEnabled;
    }

    private static string Sprite(string image)
    {
        // Reports the name of the image's current sprite, so a Placeholder sprite shows a name
        // such as imgOFF.
        return GameObject.Find(image).GetComponent<Image>().sprite.name;
    }

    // The level's scene is built, then Awake on all its behaviours and Start; a level loaded by Awake takes its place.
    private static void LoadLevel(string level)
    {
        Application.LoadLevel(level);
        // Every level other than room_select, splashScreen included, gets the main menu objects.
        if (level == "room_select")
        {
            BuildRoomSelect();
        }
        else
        {
            BuildMainMenu();
        }
        SendToAll("Awake");
        if (GameObject.scene.Count == 0)
        {
            // A splashScreen request turns into main_menu, and any other name is rebuilt under its
            // own name; the return keeps Start from reaching the emptied scene.
            LoadLevel(Application.loadedLevelName == "splashScreen" ? "main_menu" : Application.loadedLevelName);
            return;
        }
        SendToAll("Start");
        Settle();
    }

    // Frames run until the carousel has glided to rest; a key is down for the first of them only.
    // A level loaded meanwhile has emptied the scene, and is built in its place.
    private static void Settle()
    {
        // At most 300 frames per call, and the loop ends early only on a level change.
        for (int frame = 0; frame < 300; frame++)
        {
            if (GameObject.scene.Count == 0)
            {
                LoadLevel(Application.loadedLevelName);
                return;
            }
            SendToAll("Update");
            Input.keyDown = null;
        }
    }

    private static void SendToAll(string methodName)
    {
        // The objects are copied first, so a handler that adds or removes objects does not change
        // the collection being walked.
        foreach (GameObject go in GameObject.scene.ToArray())
        {
            go.SendMessage(methodName);
        }
    }

    private static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    private static Sprite Placeholder(string name)
    {
        // A sprite that carries only a name, so Status can tell which one an image holds.
        return new Sprite { name = name };
    }

    private static void BuildMainMenu()
    {
        GameObject canvas = Make("Canvas", null);
        foreach (string panel in new[] { "MenuSettings", "MenuShop", "MenuTutorial", "MenuDailyRewards" })
        {
            Make(panel, canvas).AddComponent<Animator>();
        }
        // Both panels get children named Panel and BG, so these are reached through the returned
        // objects and never by Find.
        GameObject settingsPanel = Make("Panel", Make("BG", GameObject.Find("MenuSettings")));
        Make("btnFB", settingsPanel).AddComponent<Image>();
        Make("btnFBtext", settingsPanel).AddComponent<Text>();
        GameObject tutorialPanel = Make("Panel", Make("BG", GameObject.Find("MenuTutorial")));
        foreach (string image in new[] { "imgTut1", "imgTut2", "imgTut3" })
        {
            Make(image, tutorialPanel).AddComponent<Image>();
        }
        foreach (string image in new[] { "imgSFX", "imgMusic", "imgAlerts" })
        {
            Make(image, settingsPanel).AddComponent<Image>();
        }
        foreach (string button in new[] { "btnPlay", "btnTutorial", "btnLike", "btnSettings", "btnShop", "btnMoreGames" })
        {
            Make(button, canvas).AddComponent<BtnClick>();
        }
        Make("FB", null).AddComponent<FB_Utils>();

        GameObject audioObject = Make("AUDIO", null);
        Audio audio = audioObject.AddComponent<Audio>();
        audio.music = Make("Music", audioObject).AddComponent<AudioSource>();
        audio.btnClick = Make("BtnClick", audioObject).AddComponent<AudioSource>();

        GameObject menu = Make("GlavniMeni", null);
        GlavniMeni glavniMeni = menu.AddComponent<GlavniMeni>();
        // DailyRewards must share this object with GlavniMeni, because it reaches the menu through
        // GetComponent.
        menu.AddComponent<Shop>();
        menu.AddComponent<DailyRewards>();
        glavniMeni.btnFBtext = GameObject.Find("btnFBtext").GetComponent<Text>();
        glavniMeni.imgON = Placeholder("imgON");
        glavniMeni.imgOFF = Placeholder("imgOFF");
        glavniMeni.imgON_music = Placeholder("imgON_music");
        glavniMeni.imgOFF_music = Placeholder("imgOFF_music");
        glavniMeni.imgON_alert = Placeholder("imgON_alert");
        glavniMeni.imgOFF_alert = Placeholder("imgOFF_alert");
        glavniMeni.btnShop = GameObject.Find("btnShop");
    }

    // Six room buttons, 10 units apart: a ring of 60 that ScrollRectSnap wraps 30 each side of the center marker.
    private static void BuildRoomSelect()
    {
        GameObject canvas = Make("Canvas", null);
        GameObject panel = Make("Panel", canvas);
        GameObject[] btns = new GameObject[6];
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i] = Make("btnRoom" + (i + 1), panel);
            // btnRoom1 to btnRoom6 sit at x = 0, 10, 20, 30, 40 and 50.
            btns[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 10, 0);
        }
        ScrollRectSnap snap = Make("ScrollRect", canvas).AddComponent<ScrollRectSnap>();
        snap.panel = panel.GetComponent<RectTransform>();
        snap.btns = btns;
        snap.center = Make("Center", canvas).GetComponent<RectTransform>();
    }
}
