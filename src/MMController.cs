/*
 * Drives the main menu. Awake resets per-visit globals and works out whether a saved championship
 * can be loaded; StartRoll then animates the bar and circle, and RollIn slides the current menu's
 * items in one after another. readyForInput is false during each roll and becomes true only when
 * the last item's tween calls Ready, so MMButton clicks are ignored mid-animation. SwitchTo rolls
 * the current items out, swaps currentMenu for another array and rolls the new items in while the
 * bar spins and the title changes. Action methods are called by name from MMButton, and some set
 * Global.gameState before fading to another scene.
 */
using UnityEngine;

public class MMController : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the most recent instance.
    /// </summary>
    public static MMController instance;

    public GameObject mainBar;
    public GameObject circle;
    public GameObject ball;
    public GameObject plane;
    public GameObject stadion;
    

    public bool readyForInput;
    public bool canLoad;

    private string newTitleText;
    private SceneFade fader;

    public AudioSource clickSound;
    public GameObject AdMobController;

    public GameObject[] main;
    public GameObject[] freeMode;
    public GameObject[] champMode;
    public GameObject[] currentMenu;
    public GameObject Audio;
    public GameObject ExitWindow;
    public GameObject MoreGamesWindows;
    public GameObject loadingAds;

    public TextMesh title;
    public GameObject particle;

    public GameObject curve;
    /// <summary>
    /// RollIn moves each item 25 left of its current x. RollOut moves it 15 further left, and
    /// MMButton.Reset then returns it to its start x, ready for the next RollIn.
    /// </summary>
    private float menuOffset = -25f;
    /// <summary>
    /// spinNumb counts SpinStop calls from both the bar spin and the circle spin, while rotNumb
    /// counts circle spins started; the colour effect needs both at exactly 5.
    /// </summary>
    private int spinNumb = 0;
    private int rotNumb = 0;
    private bool exitPopup = false;
    private bool moreGamesPopup = false;
    private bool canShowMenuAd = false;

    private static bool oneTimeBanners = true;
    private static bool oneFullscreenTimeBanners = true;

    void Awake () 
    {
        instance = this;

		AnalyticsManager.SendView ("Main_menu");

        {
            Global.startOver = false;

            // Without a loadable championship, the load button champMode[1] gets no collider and
            // its children stop rendering.
            canLoad = Global.CanLoadChampionship();

            if (!canLoad) {
                champMode[1].collider.enabled = false;
                foreach (Transform child in champMode[1].transform)
                    if (child.renderer)
                        child.renderer.enabled = false;
            }

            fader = GetComponentInChildren<SceneFade>();
        }

        // Drops any championship kept from an earlier scene.
        if (Global.championship != null) {
            Global.championship = null;
        }

        // Global.callbackCreated keeps the callback object from being created again while the flag
        // stays set.
        if (!Global.callbackCreated) {
            GameObject go = new GameObject("PlayerDuelCallback");
            go.AddComponent<PlayerDuelCallback>();
            Global.callbackCreated = true;
        }
        
        Application.targetFrameRate = 60;

    }
    
	void Start () 
    {
        // StartRoll runs here only if Loading.gameStarted is set; it is public, so it can also be
        // started from outside.
        currentMenu = main;
	    readyForInput = false;
        
        if (Loading.gameStarted) {
            StartRoll();
        }
	}

    public void StartRoll()
    {
	    curve.SetActive(true);
        // mainBar enters from x = 40, and when it lands the circle is parented to it so it follows
        // the bar. The circle grows after 0.5 s, and the menu items start rolling in at 1 s.
        iTween.MoveFrom(mainBar, iTween.Hash(
            "x", 40,
            "time", 1.5f,
            "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", "ParentifyCircle",
            "oncompletetarget", gameObject
        ));
        iTween.ScaleFrom(circle, iTween.Hash(
            "x", .05,
            "y", .05,
            "time", 1f,
            "delay", .5f,
            "easetype", iTween.EaseType.easeOutBack
        ));
	
        Invoke("RollIn", 1f);
    
    }
     

	void Update () 
    {
        if(Input.GetKeyDown(KeyCode.Escape)) // if quit buttons
        {
            Application.Quit();
        }
	}

    void ParentifyCircle()
    {
        circle.transform.parent = mainBar.transform;
    }

    void Ready()
    {
        readyForInput = true;
    }

    /// <summary>
    /// Item i starts after i / 5 s, so three items leave at 0, 0.2 and 0.4 s.
    /// </summary>
    void RollOut()
    {
        readyForInput = false;
        for (int i = 0; i < currentMenu.Length; i++)
        {
            iTween.MoveBy(currentMenu[i], iTween.Hash(
                "x", -15,
                "time", 1f,
                "delay", i / 5f,
                "oncomplete", "Reset"
            ));
        }
    }
    /// <summary>
    /// Only the last item starts latest, at 0.5 + (n - 1) / 5 s, and every tween takes the same 1
    /// s, so it also finishes last and calls Ready only when every item is in place. This needs
    /// currentMenu to be non-empty.
    /// </summary>
    void RollIn()
    {
        readyForInput = false;
        for (int i = 0; i < currentMenu.Length - 1; i++)
        {
            iTween.MoveBy(currentMenu[i], iTween.Hash(
                "x", menuOffset,
                "time", 1f,
                "delay", .5f + i / 5f,
                "easetype", iTween.EaseType.easeOutBack
            ));
        }
        iTween.MoveBy(currentMenu[currentMenu.Length - 1], iTween.Hash(
            "x", menuOffset,
            "time", 1f,
            "delay", .5f + (currentMenu.Length - 1) / 5f,
            "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", "Ready",
            "oncompletetarget", gameObject
        ));
    }
    /// <summary>
    /// Resets mainBar's rotation to identity after every spin, then counts the spin.
    /// </summary>
    void SpinStop()
    {   
        mainBar.transform.rotation = Quaternion.identity;
         spinNumb++;
        if(spinNumb == 5 && rotNumb == 5)
        {
            RandomColor();
            Invoke("NormalColor", 3);
            particle.SetActive(true);
        }
    }

    /// <summary>
    /// Reschedules itself every 0.05 s until NormalColor cancels it 3 s later.
    /// </summary>
    void RandomColor()
    {
        circle.renderer.material.color = new Color(Random.value, Random.value, Random.value, 1.0f);
        Invoke("RandomColor", 0.05f);
    }

    /// <summary>
    /// Resetting both counters lets the effect trigger again after five more of each.
    /// </summary>
    void NormalColor()
    {
        CancelInvoke("RandomColor");
        particle.SetActive(false);
        circle.renderer.material.color = new Color(1.0f,1.0f,1.0f,1.0f);
        spinNumb = 0;
        rotNumb = 0;
    }
	
    /// <summary>
    /// RollOut runs on the old currentMenu before it is replaced, then RollIn runs on the new one.
    /// An unknown name leaves currentMenu as it was, so the same items roll out and back in.
    /// </summary>
    void SwitchTo(string menu)
    {
        RollOut();

        switch (menu)
        {
            case "Main":
                currentMenu = main;
                RotateAndChangeText(2.25f, "");
                break;
            case "Free":
                currentMenu = freeMode;
                RotateAndChangeText(3f, "Free Mode");
                break;
            case "Champ":
                currentMenu = champMode;
                RotateAndChangeText(3f, "Championship");
                break;
        }
        RollIn();
    }

    /// <summary>
    /// The title changes 0.25 s into the spin. newTitleText holds it until then, so a second call
    /// within 0.25 s overwrites it.
    /// </summary>
    void RotateAndChangeText(float time, string newText)
    {
        iTween.RotateBy(mainBar, iTween.Hash(
            "x", 1f,
            "time", time,
            "oncomplete", "SpinStop",
            "oncompletetarget", gameObject
        ));
        newTitleText = newText;
        Invoke("ChangeTitle", 0.25f);
    }

    void ChangeTitle()
    {
        title.text = newTitleText;
    }

    void ChampAction()
    {
        SwitchTo("Champ");
    }
    void FreeAction()
    {
        SwitchTo("Free");
    }
    void BackAction()
    {
        SwitchTo("Main");
    }
    void ShopAction()
    {
        fader.FadeOutAndLoad("ShopScene");
    }
    void AboutAction()
    {
        fader.FadeOutAndLoad("AboutScene");
    }

    void FreeKickAction()
    {
        Global.gameState = Global.GameState.FreeFree;
        fader.FadeOutAndLoad("CountryPickScene");
    }

    void PenaltyKickAction()
    {
        Global.gameState = Global.GameState.FreePenalty;
        fader.FadeOutAndLoad("CountryPickScene");
    }

    void NewChampAction()
    {
        Global.gameState = Global.GameState.ChampNew;
        fader.FadeOutAndLoad("CountryPickScene");
    }

    /// <summary>
    /// Repeats the check from Awake, where the button's collider was already disabled.
    /// </summary>
    void LoadChampAction()
    {
        if (canLoad)
        {
            Global.gameState = Global.GameState.ChampBeingLoaded;
		    fader.FadeOutAndLoad("ChampionshipScene");
        }
    }

    void HelpAction()
    {
       fader.FadeOutAndLoad("HelpScene");
    }

    /// <summary>
    /// Shows the loading text for 1.5 s, then replaces it on the same TextMesh with the exit
    /// question.
    /// </summary>
    void LoadingAds()
    {
        loadingAds.SetActive(true);
        loadingAds.GetComponent<TextMesh>().text = "Loading Ads . . .";
        Invoke("HideLoadingAds",1.5f);
    }
    
    void HideLoadingAds()
    {
        loadingAds.GetComponent<TextMesh>().text = "Do you \n want to exit?";
    }

    void CancelExitGame()
    {
        exitPopup = false;
        ExitWindow.SetActive(false);
    }

    void ExitGame()
    {
        Application.Quit();
    }

    void CancelMoreGames()
    {
        moreGamesPopup = false;
        MoreGamesWindows.SetActive(false);
    }

    void AudioTurnOn()
    {
        Audio.SetActive(true);
    }
    void AudioTurnOff()
    {
        Audio.SetActive(false);
    }

    void MoreGames()
    {
        moreGamesPopup = true;
        MoreGamesWindows.SetActive(true);
    }

    /// <summary>
    /// rotNumb counts when the spin starts, while spinNumb counts when it ends, in SpinStop.
    /// </summary>
    public void RotateCircle()
    {
        iTween.RotateBy(circle, iTween.Hash(
            "x", 1f,
            "time", 1,
            "oncomplete", "SpinStop",
            "oncompletetarget", gameObject
        ));
        rotNumb++;
    }

    public void PremiumAction()
    {
        AdManager.instance.EnteredShop ();
        fader.FadeOutAndLoad("CashShopScene");
    }

     void CheckIfPurchased()
    {
    }

    void PlayerDuelAction()
    {
    }
}
