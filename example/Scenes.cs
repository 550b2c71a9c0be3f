/*
 * Turns a scene name into objects: Build switches on the name and calls one builder. Every builder
 * composes the same few helpers: Obj for an empty object, Box for a renderer with an optional box
 * collider, Text, Cam, Fader, and the button makers that wire a button to a target object and a
 * method name. The main menu places its rows of buttons with Set, and the four info screens share
 * Screen.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds each scene as the editor would have saved it: objects, components and every field
/// wired. Art is missing, so shapes are plain boxes; screens sit at z 10 before a camera at the
/// origin.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Lists every name Build handles, in the order handed to Engine.levels.
    /// </summary>
    public static readonly string[] names =
    {
        "MainMenu", "CountryPickScene", "ChampionshipScene", "GameScene", "AboutScene", "HelpScene", "ShopScene", "CashShopScene"
    };

    public static void Build(string scene)
    {
        Console.WriteLine("scene: " + scene);
        // An unknown name prints its line and builds nothing.
        switch (scene)
        {
            case "MainMenu": MainMenu(); break;
            case "CountryPickScene": CountryPick(); break;
            case "ChampionshipScene": Championship(); break;
            case "GameScene": Game(); break;
            case "AboutScene": Screen("About", "A football penalty and free-kick game"); break;
            case "HelpScene": Screen("Help", "Aim with the markers, kick twice to shoot"); break;
            case "ShopScene": Screen("Upgrades", "All upgrades are unlocked"); break;
            case "CashShopScene": Screen("Premium", "Nothing to buy here"); break;
        }
    }

    static GameObject Obj(string name, Vector3 pos, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so pos is relative to the parent, or world space
        // when parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>A visible box, solid or a trigger, or without collider when size is zero.</summary>
    static GameObject Box(string name, Vector3 pos, Vector3 size, Transform parent = null, bool trigger = false)
    {
        GameObject go = Obj(name, pos, parent);
        go.AddComponent<MeshRenderer>();
        // Any non-zero size gets a collider, so a zero size asks for a renderer only, and trigger
        // is then ignored.
        if (size.magnitude > 0)
        {
            BoxCollider c = go.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = trigger;
        }
        return go;
    }

    static TextMesh Text(string name, string text, Vector3 pos, Transform parent = null)
    {
        GameObject go = Obj(name, pos, parent);
        go.AddComponent<MeshRenderer>();
        TextMesh t = go.AddComponent<TextMesh>();
        t.text = text;
        return t;
    }

    static Camera Cam(string name, Vector3 pos, Transform parent = null, bool main = true)
    {
        GameObject go = Obj(name, pos, parent);
        // Camera.main returns a camera tagged MainCamera, so a camera built with main false does
        // not compete with the scene's main one.
        if (main) go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    static SceneFade Fader(GameObject go, Camera cam)
    {
        SceneFade f = go.AddComponent<SceneFade>();
        f.cam = cam;
        return f;
    }

    /// <summary>A button box with its text on a child named Label.</summary>
    static GameObject Button(string name, string label, Vector3 pos, Transform parent = null)
    {
        GameObject go = Box(name, pos, new Vector3(3, 0.8f, 0.2f), parent);
        // The label sits 0.1 toward the camera and is named Label, the name Program.Label looks
        // for.
        Text("Label", label, new Vector3(0, 0, -0.1f), go.transform);
        return go;
    }

    static GameUIButton UIButton(string name, string label, Vector3 pos, GameObject target, string method, Transform parent = null)
    {
        GameUIButton b = Button(name, label, pos, parent).AddComponent<GameUIButton>();
        b.target = target;
        b.methodName = method;
        return b;
    }

    static GameObject MMButton(string name, string label, float x, float y, string method, Transform parent = null)
    {
        // A root button goes to z 10 with the screens; inside a parent it sits 0.1 in front of
        // that parent.
        GameObject go = Button(name, label, new Vector3(x, y, parent == null ? 10 : -0.1f), parent);
        go.AddComponent<MMButton>().methodName = method;
        return go;
    }

    /// <summary>Main menu buttons wait 25 units to the right until they roll in.</summary>
    static GameObject[] Set(params object[] buttons)
    {
        // Arguments come in name, label and method triples, and integer division drops an
        // incomplete last triple. Rows step 1.2 down from y 2, so the five main buttons sit at 2,
        // 0.8, -0.4, -1.6 and -2.8.
        GameObject[] set = new GameObject[buttons.Length / 3];
        for (int i = 0; i < set.Length; i++)
            set[i] = MMButton((string)buttons[3 * i], (string)buttons[3 * i + 1], 25, 2 - 1.2f * i, (string)buttons[3 * i + 2]);
        return set;
    }

    static void MainMenu()
    {
        Camera cam = Cam("Main Camera", Vector3.zero);
        GameObject control = Obj("_MainMenuController", Vector3.zero);
        // This AudioSource is added before the controller so GetComponent below returns it as the
        // click sound; the music plays from the separate Audio object.
        control.AddComponent<AudioSource>();
        Fader(control, cam);
        MMController mm = control.AddComponent<MMController>();
        mm.clickSound = control.GetComponent<AudioSource>();
        mm.mainBar = Box("MainBar", new Vector3(0, 4, 10), Vector3.zero);
        mm.circle = Box("Circle", new Vector3(-6, 4, 9.9f), Vector3.zero);
        mm.title = Text("Title", "", new Vector3(0, 4, 9.8f));
        mm.ball = Box("Ball", new Vector3(-6, -3.5f, 10), Vector3.zero);
        // A zero-size Box has no collider, so the ball gets a sphere collider of its own.
        mm.ball.AddComponent<SphereCollider>();
        mm.ball.AddComponent<SpinForever>();
        mm.plane = Box("Plane", new Vector3(0, -5, 20), Vector3.zero);
        mm.stadion = Box("Stadion", new Vector3(0, 0, 40), Vector3.zero);
        mm.AdMobController = Obj("AdMobController", Vector3.zero);
        mm.curve = Box("Curve", new Vector3(0, 3, 10), Vector3.zero);
        mm.curve.SetActive(false);
        mm.particle = Obj("Particle", new Vector3(-6, 4, 9.5f));
        mm.particle.SetActive(false);
        mm.Audio = Obj("Audio", Vector3.zero);
        mm.Audio.AddComponent<AudioSource>().Play();

        // Each row is kept as an array on the controller, and every button in it starts at x 25
        // from Set.
        mm.main = Set("FreeButton", "Free", "FreeAction", "ChampButton", "Championship", "ChampAction",
                      "ShopButton", "Shop", "ShopAction", "HelpButton", "Help", "HelpAction", "AboutButton", "About", "AboutAction");
        mm.freeMode = Set("PenaltyButton", "Penalty", "PenaltyKickAction", "FreeKickButton", "Free kick", "FreeKickAction",
                          "FreeBackButton", "Back", "BackAction");
        mm.champMode = Set("NewChampButton", "New championship", "NewChampAction", "LoadChampButton", "Load championship", "LoadChampAction",
                           "ChampBackButton", "Back", "BackAction");

        // These corner buttons stay at x 6 and are not kept on the controller.
        MMButton("PremiumButton", "Premium", 6, -3.5f, "PremiumAction");
        MMButton("SoundOnButton", "Sound on", 6, 3.5f, "AudioTurnOn");
        MMButton("SoundOffButton", "Sound off", 6, 2.5f, "AudioTurnOff");
        MMButton("MoreGamesButton", "More games", 6, -2.5f, "MoreGames");
        MMButton("ExitButton", "Exit", 6, -4.5f, "LoadingAds");

        mm.MoreGamesWindows = Text("MoreGamesWindow", "More games", new Vector3(0, 1, 8)).gameObject;
        // Close is a child of the window text, 0.1 in front of it, so deactivating the window
        // hides the button too.
        MMButton("CloseMoreGamesButton", "Close", 0, -1, "CancelMoreGames", mm.MoreGamesWindows.transform);
        mm.MoreGamesWindows.SetActive(false);
        // The exit window is its own question text: LoadingAds shows it.
        mm.ExitWindow = mm.loadingAds = Text("ExitWindow", "", new Vector3(0, 1, 8)).gameObject;
        MMButton("ExitYesButton", "Yes", -2, -1, "ExitGame", mm.ExitWindow.transform);
        MMButton("ExitNoButton", "No", 2, -1, "CancelExitGame", mm.ExitWindow.transform);
        mm.ExitWindow.SetActive(false);

        // Sits at z 5, nearer the camera than the screens at z 10.
        Text("Loading", "Loading . . .", new Vector3(0, 0, 5)).gameObject.AddComponent<Loading>();
    }

    /// <summary>A screen with no script of its own: a title, a line and a back button.</summary>
    static void Screen(string title, string line)
    {
        Cam("Main Camera", Vector3.zero);
        Text("Title", title, new Vector3(0, 4, 10));
        Text("Info", line, new Vector3(0, 1, 10));
        GameObject back = Button("BackButton", "Back", new Vector3(-6, -4, 10));
        // The info screens get their fader on the back button itself, with no camera.
        Fader(back, null);
        back.AddComponent<AboutButton>();
    }

    static void CountryPick()
    {
        Camera cam = Cam("Main Camera", Vector3.zero);
        GameObject go = Obj("_CountryPick", Vector3.zero);
        Fader(go, cam);
        CountryPickController pick = go.AddComponent<CountryPickController>();
        Text("Title", "Pick your country", new Vector3(0, 4, 10));
        pick.flag = Box("Flag", new Vector3(0, 1, 10), Vector3.zero).renderer;
        pick.nameText = Text("NationName", "", new Vector3(0, -1, 10));
        // All four buttons send to the pick controller's object.
        UIButton("PreviousButton", "<", new Vector3(-5, 1, 10), go, "PreviousAction");
        UIButton("NextButton", ">", new Vector3(5, 1, 10), go, "NextAction");
        UIButton("ConfirmButton", "OK", new Vector3(0, -3, 10), go, "ConfirmAction");
        UIButton("BackButton", "Back", new Vector3(-6, -4, 10), go, "BackAction");
    }
}
