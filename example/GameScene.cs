/*
 * Builds the match scene in one call. It lays out a penalty set-up on a floor, with a second ball
 * that has no renderer and shares the goal trigger for simulation, and a keeper with catching
 * hands and a deflecting body. The aiming markers ride on the ball, and a camera carries the
 * screen texts, meter, splashes and dialogs as children. GameController receives most of these
 * objects as fields, and every button sends its method name to the controller's object. Clips,
 * Mat, Overlay, HelperMarker, Small and Dialog are small builders that Game composes.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Arguments alternate a string name and a boxed float length, so "start", 1f adds an empty
    /// one-second clip named start. A length written as an int fails the float cast at run time,
    /// and an odd count leaves the last name without a length and reads past the array end.
    /// </summary>
    static Animation Clips(GameObject go, params object[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        for (int i = 0; i < clips.Length; i += 2)
            a.AddClip(new AnimationClip { length = (float)clips[i + 1] }, (string)clips[i]);
        return a;
    }

    static Material Mat(string name, Vector3 pos, Transform parent = null)
    {
        return Box(name, pos, Vector3.zero, parent).renderer.material;
    }

    /// <summary>
    /// A colliderless box at local z on the parent; under the camera a negative z puts it behind
    /// the view.
    /// </summary>
    static Transform Overlay(string name, float z, Transform parent)
    {
        return Box(name, new Vector3(0, 0, z), Vector3.zero, parent).transform;
    }

    /// <summary>
    /// The match: the keeper at the origin, the goal mouth toward +z, the penalty spot 5.5 units
    /// in front of it; the camera rig behind the ball, its screen texts at local z 2 and the
    /// overlays mirrored to negative z while hidden.
    /// </summary>
    static void Game()
    {
        GameObject gcObject = Obj("_GameController", Vector3.zero);
        GameController gc = gcObject.AddComponent<GameController>();
        // The ball's centre is 0.12 up, its own radius, so it rests on the floor's top face at y
        // 0, 5.5 units before the keeper at the origin.
        Vector3 spot = new Vector3(0, 0.12f, -5.5f);

        // Both balls start on the same spot with the same collider radius and a Rigidbody each;
        // the simulation ball is made with Obj, so it has no renderer.
        GameObject ballObject = Box("Ball", spot, Vector3.zero);
        ballObject.AddComponent<SphereCollider>().radius = 0.12f;
        ballObject.AddComponent<Rigidbody>();
        gc.ball = ballObject.AddComponent<BallController>();
        GameObject simObject = Obj("SimBall", spot);
        simObject.AddComponent<SphereCollider>().radius = 0.12f;
        simObject.AddComponent<Rigidbody>();
        gc.sim = simObject.AddComponent<SimulationBallController>();
        Transform ball = ballObject.transform;

        // The floor collider is 60 by 60 and 1 deep, centred half a unit down, which puts its top
        // face at y 0 with the object at the origin.
        Transform floor = Box("Floor", Vector3.zero, Vector3.zero).transform;
        BoxCollider ground = floor.gameObject.AddComponent<BoxCollider>();
        ground.center = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(60, 1, 60);
        gc.fieldRenderer = floor.renderer;

        // The camera hangs off an anchor on the spot, 0.8 up and 2.5 behind it, so it starts at
        // world (0, 0.92, -8) pitched 8 degrees down; the rotation controller is handed the
        // anchor, not the camera.
        GameObject anchor = Obj("CameraAnchor", spot);
        Camera cam = Cam("Main Camera", new Vector3(0, 0.8f, -2.5f), anchor.transform);
        cam.transform.localRotation = Quaternion.Euler(8, 0, 0);
        gc.mainCam = cam;
        // Everything parented to ui is placed in the camera's local space: local z 2 is 2 units
        // ahead of the lens, and a negative z is behind it.
        Transform ui = cam.transform;
        gc.camController = Obj("CameraController", Vector3.zero).AddComponent<CameraRotationController>();
        gc.camController.anchor = anchor.transform;
        Fader(gcObject, cam);

        // Keeper, his hands (a trigger: catch) and body (solid: deflect).
        GameObject keeperObject = Obj("Keeper", Vector3.zero);
        Clips(keeperObject, "start", 1f, "upper_catch", 4.8f, "catch_in_place", 2f, "low_catch_left", 6.4f, "low_catch_right", 6.4f,
              "high_catch_old_left", 3.8f, "high_catch_old_right", 3.8f);
        KeeperController keeper = gc.keeper = keeperObject.AddComponent<KeeperController>();
        keeper.sim = simObject.transform;
        keeper.ball = ball;
        // The hands are a trigger centred 0.95 up and 0.15 toward the ball, spanning y 0.8 to 1.1,
        // while the solid body below spans y 0 to 0.9 on the floor.
        GameObject hands = Box("KeeperHands", new Vector3(0, 0.95f, -0.15f), new Vector3(0.5f, 0.3f, 0.2f), keeperObject.transform, true);
        KeeperCollisionFeedback catcher = hands.AddComponent<KeeperCollisionFeedback>();
        catcher.keeper = keeper;
        // Only the hands' feedback has stick set and a hold point, an empty child at the hands'
        // centre; the body's feedback keeps its defaults.
        catcher.stick = true;
        catcher.stickLoc = Obj("HandHold", Vector3.zero, hands.transform).transform;
        catcher.stickLoc.localScale = Vector3.one / 0.6631258f;
        GameObject body = Box("KeeperBody", new Vector3(0, 0.45f, 0), new Vector3(0.4f, 0.9f, 0.25f), keeperObject.transform);
        body.AddComponent<KeeperCollisionFeedback>().keeper = keeper;
        gc.keeperModelUniform = body.renderer.material;
        gc.keeperSocks = Mat("KeeperSocks", new Vector3(0, 0.1f, 0), keeperObject.transform);

        GameObject player = Obj("Player", new Vector3(-0.3f, 0, -5.9f));
        gc.playerModel = Clips(player, "idle", 1f, "kick", 1f);
        gc.playerModelUniform = Mat("PlayerBody", new Vector3(0, 0.45f, 0), player.transform);
        gc.playerSocks = Mat("PlayerSocks", new Vector3(0, 0.1f, 0), player.transform);

        // The goal: its mouth, posts and crossbar, and the area around it where a ball is a miss.
        GameObject mouth = Obj("GoalMouth", new Vector3(0, 0.65f, 0.9f));
        BoxCollider mouthBox = mouth.AddComponent<BoxCollider>();
        mouthBox.size = new Vector3(4.8f, 1.3f, 0.8f);
        mouthBox.isTrigger = true;
        mouth.AddComponent<GoalContactArea>().ball = ball;
        mouth.AddComponent<SimGoalContactArea>().sim = gc.sim;
        // Rows are name, x, y, width and height as boxed floats, hence 0f for the crossbar. Posts
        // 0.12 thick at x ±2.46 have inner faces at ±2.40, the mouth's edges; the crossbar's 5.04
        // spans the posts' outer faces, and its underside at 1.30 meets the mouth's top.
        foreach (object[] bar in new[] { new object[] { "LeftPost", -2.46f, 0.68f, 0.12f, 1.36f }, new object[] { "RightPost", 2.46f, 0.68f, 0.12f, 1.36f },
                                          new object[] { "Crossbar", 0f, 1.36f, 5.04f, 0.12f } })
            Box((string)bar[0], new Vector3((float)bar[1], (float)bar[2], 0.55f), new Vector3((float)bar[3], (float)bar[4], 0.12f))
                .AddComponent<GateCollisionFeedback>().ball = ball;
        // These triggers share the mouth's depth: the side ones cover x 2.5 to 9.5 on each side
        // from y 0 to 1.42, and the top one covers x -9.5 to 9.5 from y 1.42 to 10, where the
        // crossbar tops out.
        foreach (object[] area in new[] { new object[] { "FailLeft", -6f, 0.71f, 7f, 1.42f }, new object[] { "FailRight", 6f, 0.71f, 7f, 1.42f },
                                           new object[] { "FailTop", 0f, 5.71f, 19f, 8.58f } })
            Box((string)area[0], new Vector3((float)area[1], (float)area[2], 0.9f), new Vector3((float)area[3], (float)area[4], 0.8f), null, true)
                .AddComponent<FailContactArea>();

        gc.penaltyBallPoint = Obj("PenaltySpot", spot).transform;
        gc.freeKickArea = Obj("FreeKickArea", new Vector3(0, 0.12f, -7)).transform;
        gc.freeKickArea.localScale = new Vector3(2.5f, 1, 1);
        // Two members 0.26 wide at x ±0.14 form a block 0.54 wide and 0.5 tall, 3 units before the
        // goal.
        GameObject wall = Obj("Wall", new Vector3(0, 0, -3));
        gc.wall = wall.AddComponent<WallController>();
        gc.wall.members = new[] { Box("WallMember1", new Vector3(-0.14f, 0.25f, 0), new Vector3(0.26f, 0.5f, 0.2f), wall.transform),
                                  Box("WallMember2", new Vector3(0.14f, 0.25f, 0), new Vector3(0.26f, 0.5f, 0.2f), wall.transform) };

        // Aim: the curve and power marker halfway, the direction marker at the end of the line.
        GameObject settingsObject = Obj("ShotSettings", Vector3.zero, ball);
        // The chained assignment gives the controller and the ball the same MainShotSettings
        // component.
        MainShotSettings settings = gc.shotSett = gc.ball.settings = settingsObject.AddComponent<MainShotSettings>();
        settings.floor = floor;
        settings.indicatorLineMarker = Obj("IndicatorLineMarker", Vector3.zero).transform;
        // The markers get 0.3 cube colliders so mouse and touch presses can land on them; their
        // arrows are colliderless, so a press goes to the marker itself.
        GameObject angleObject = Box("AngleMarker", new Vector3(0, 0, 1), new Vector3(0.3f, 0.3f, 0.3f), settingsObject.transform);
        Box("AngleArrowLeft", new Vector3(-0.3f, 0, 0), Vector3.zero, angleObject.transform);
        Box("AngleArrowRight", new Vector3(0.3f, 0, 0), Vector3.zero, angleObject.transform);
        ShotSettingsAngle angle = settings.angleIndicator = angleObject.AddComponent<ShotSettingsAngle>();
        angle.settings = settings;
        GameObject dirObject = Box("DirMarker", new Vector3(0, 0, 2), new Vector3(0.3f, 0.3f, 0.3f), settingsObject.transform);
        Box("DirArrow", new Vector3(0, 0, 0.2f), Vector3.zero, dirObject.transform);
        ShotSettingsDir dir = settings.dirIndicator = dirObject.AddComponent<ShotSettingsDir>();
        dir.settings = settings;
        Material helperOn = Resources.Load("Materials/Other/HelperOn") as Material;
        Material helperOff = Resources.Load("Materials/Other/HelperOff") as Material;
        // The angle helper's anchor is at x -1.3 and the direction helper's at x 1.3, both 0.6
        // below centre and 2 ahead; each gets limits of -0.2 to 0.2 on both axes.
        SettingHelperMarker ah = angle.helper = HelperMarker("AngleHelper", -1.3f, ui).AddComponent<SettingHelperMarker>();
        ah.angle = angle;
        ah.maxX = ah.maxY = 0.2f;
        ah.minX = ah.minY = -0.2f;
        ah.initMat = helperOn;
        ah.disabledMat = helperOff;
        SettingHelperMarkerDir dh = dir.helper = HelperMarker("DirHelper", 1.3f, ui).AddComponent<SettingHelperMarkerDir>();
        dh.dir = dir;
        dh.maxX = dh.maxY = 0.2f;
        dh.minX = dh.minY = -0.2f;
        dh.initMat = helperOn;
        dh.disabledMat = helperOff;
        Obj("Multitouch", Vector3.zero).AddComponent<MultitouchController>().cam = cam;

        // Screen texts and the accuracy meter, which slides up into view.
        GameObject wind = Obj("Wind", new Vector3(1.3f, 0.9f, 2), ui);
        gc.wind = wind.AddComponent<WindController>();
        gc.wind.arrow = Box("WindArrow", Vector3.zero, Vector3.zero, wind.transform).transform;
        gc.wind.strengthText = Text("WindStrength", "", new Vector3(0, -0.1f, 0), wind.transform);
        gc.ballNumTextMesh = Text("BallNumber", "", new Vector3(0, 1, 2), ui);
        Transform scorePanel = Overlay("ScorePanel", -2, ui), statsPanel = Overlay("StatsPanel", -2, ui);
        // In scores and flagMaterial index 0 is the player and 1 the opponent; stats hold goals,
        // saved and missed in that order.
        gc.scores = new[] { Text("PlayerScore", "0", new Vector3(-1.3f, 1, 0), scorePanel), Text("OpponentScore", "0", new Vector3(-0.9f, 1, 0), scorePanel) };
        gc.stats = new[] { Text("Goals", "0", new Vector3(-1.4f, 1, 0), statsPanel), Text("Saved", "0", new Vector3(-1.2f, 1, 0), statsPanel),
                           Text("Missed", "0", new Vector3(-1, 1, 0), statsPanel) };
        gc.flagMaterial = new[] { Mat("PlayerFlag", new Vector3(-1.3f, 0.9f, 2), ui), Mat("OpponentFlag", new Vector3(-0.9f, 0.9f, 2), ui) };
        // The arrow is a box 0.1 above an empty anchor; Box always adds a MeshRenderer, so the
        // cast of its renderer holds.
        GameObject meter = Obj("ShotMeter", new Vector3(0, -1.17f, 2), ui);
        gc.shotSuccess = meter.AddComponent<ShotSuccessController>();
        gc.shotSuccess.markerAnchor = Obj("MeterAnchor", Vector3.zero, meter.transform).transform;
        gc.shotSuccess.indicator = Box("MeterArrow", new Vector3(0, 0.1f, 0), Vector3.zero, gc.shotSuccess.markerAnchor).transform;
        gc.shotSuccess.markerRenderer = (MeshRenderer)gc.shotSuccess.indicator.renderer;
        Text("Accuracy", "ACCURACY", new Vector3(0, 0, 0), meter.transform);

        // Splashes share an anchor; they hide at local z -2.
        Transform splashAnchor = Obj("SplashAnchor", new Vector3(0, 0.3f, 2), ui).transform;
        // Each splash sits at the camera's origin with its text as a child; all three share the
        // anchor, and only the goal splash also gets the camera as shakenCamera.
        GameObject goal = Obj("GoalSplash", Vector3.zero, ui);
        gc.goalSplash = goal.AddComponent<GoalSplashController>();
        gc.goalSplash.mainAnchor = splashAnchor;
        gc.goalSplash.text = Text("GoalText", "GOAL!", Vector3.zero, goal.transform).gameObject;
        gc.goalSplash.shakenCamera = cam.transform;
        GameObject miss = Obj("MissSplash", Vector3.zero, ui);
        gc.missSplash = miss.AddComponent<MissSplashController>();
        gc.missSplash.mainAnchor = splashAnchor;
        gc.missSplash.text = Text("MissText", "MISSED!", Vector3.zero, miss.transform).gameObject;
        GameObject def = Obj("DefSplash", Vector3.zero, ui);
        gc.defSplash = def.AddComponent<DefSplashController>();
        gc.defSplash.mainAnchor = splashAnchor;
        gc.defSplash.text = Text("SavedText", "SAVED!", Vector3.zero, def.transform).gameObject;
        gc.defSplash.ball = Box("SplashBall", new Vector3(0, 0.2f, 0), Vector3.zero, def.transform);
        gc.defSplash.hands = new[] { Box("LeftHand", new Vector3(-0.2f, 0.2f, 0), Vector3.zero, def.transform), Box("RightHand", new Vector3(0.2f, 0.2f, 0), Vector3.zero, def.transform) };

        gc.whistle = Obj("Whistle", Vector3.zero).AddComponent<AudioSource>();
        gc.ballHitSound = Obj("BallHitSound", Vector3.zero).AddComponent<AudioSource>();
        gc.ballDefendSound = Obj("BallDefendSound", Vector3.zero).AddComponent<AudioSource>();
        gc.ballGateSound = Obj("BallGateSound", Vector3.zero).AddComponent<AudioSource>();
        gc.clickSound = Obj("ClickSound", Vector3.zero).AddComponent<AudioSource>();

        // Buttons and overlays; the help overlay shows when the match begins.
        gc.menuButtons = new[] { UIButton("KickButton", "Ready", new Vector3(0, -0.8f, 2), gcObject, "KickAction", ui),
                                 UIButton("ResetButton", "Reset", new Vector3(1.4f, -1, 2), gcObject, "ResetAction", ui) };
        foreach (GameUIButton b in gc.menuButtons) Small(b);
        Small(UIButton("ReplayButton", "Replay", new Vector3(-1.4f, -0.8f, 2), gcObject, "ReplayLast", ui));
        Small(UIButton("BackButton", "Back", new Vector3(-1.4f, 1, 2), gcObject, "BackToMainAction", ui));
        Small(UIButton("UpgradeButton", "Upgrade", new Vector3(1.4f, 0.7f, 2), gcObject, "UpgradeAction", ui));
        Transform cashShop = Obj("CashShop", new Vector3(1.4f, 0.5f, 2), ui).transform;
        // The button's own Label child is switched off and a TextMesh added to the button object;
        // the controller keeps the CashShop parent, not the button.
        GameUIButton cashButton = Small(UIButton("CashShopButton", "", Vector3.zero, gcObject, "GoToCashShopAction", cashShop));
        cashButton.GetComponentInChildren<TextMesh>().gameObject.SetActive(false);
        cashButton.gameObject.AddComponent<TextMesh>().text = "Cash shop";
        gc.cashShopButton = cashShop;

        gc.exitOverlay = Dialog("ExitOverlay", "Leave the match?", gcObject, ui, "ExitYesButton", "BackToMainConfirmAction", "ExitNoButton", "ToggleExitOverlay");
        Small(UIButton("PDButton", "Save", new Vector3(0, -0.6f, 0), gcObject, "PDAction", gc.exitOverlay));
        // For reset, upgrade and cash shop, No calls the same method as the button that opens the
        // dialog; the exit dialog's No calls ToggleExitOverlay instead.
        gc.resetMatchOverlay = Dialog("ResetMatchOverlay", "Restart the match?", gcObject, ui, "ResetYesButton", "ResetMatchConfirmation", "ResetNoButton", "ResetAction");
        gc.upgradeOverlay = Dialog("UpgradeOverlay", "Go to the upgrades?", gcObject, ui, "UpgradeYesButton", "GoToUpgradeConfirmation", "UpgradeNoButton", "UpgradeAction");
        gc.cashShopOverlay = Dialog("CashShopOverlay", "Go to the cash shop?", gcObject, ui, "CashShopYesButton", "GoToCashShopConfirmAction", "CashShopNoButton", "GoToCashShopAction");
        // A null for no gives a single OK button; only this dialog is then passed to
        // Helper.FlipLocalCoord on z.
        gc.helpOverlay = Dialog("HelpOverlay", "Drag the markers to aim, kick twice to shoot", gcObject, ui, "HelpOkButton", "HideHelpAction", null, null);
        Helper.FlipLocalCoord(gc.helpOverlay, "z");

        gc.opponentTurnOverlay = Overlay("OpponentTurnOverlay", -1.8f, ui);
        Text("OpponentTurnText", "OPPONENT'S TURN", new Vector3(0, 0.4f, 0), gc.opponentTurnOverlay);
        gc.opponentShotResult = Text("OpponentShotResult", "", Vector3.zero, gc.opponentTurnOverlay);

        // Scaled to a tenth at z -0.2; its Continue button is scaled by 0.3 on top of that, 0.03
        // overall.
        gc.endgameOverlay = Obj("EndgameOverlay", new Vector3(0, 0, -0.2f), ui).AddComponent<EndgameOverlayController>();
        gc.endgameOverlay.transform.localScale = Vector3.one * 0.1f;
        gc.endgameOverlay.resultText = Text("Result", "", new Vector3(0, 0.6f, 0), gc.endgameOverlay.transform);
        gc.endgameOverlay.scoreText = Text("FinalScore", "", new Vector3(0, 0.2f, 0), gc.endgameOverlay.transform);
        gc.endgameOverlay.coinsText = Text("Coins", "", new Vector3(0, -0.2f, 0), gc.endgameOverlay.transform);
        UIButton("ContinueButton", "Continue", new Vector3(0, -0.7f, 0), gcObject, "BackToChampAction", gc.endgameOverlay.transform).transform.localScale = Vector3.one * 0.3f;
        gc.tieTextController = Obj("TieText", new Vector3(0, 0.6f, 2), ui).AddComponent<TieTextController>();
        gc.tieTextController.text = Text("TieLabel", "", Vector3.zero, gc.tieTextController.transform);

        gc.duelWindow = Obj("DuelWindow", new Vector3(0, 0.9f, 2), ui);
        gc.duelBallsTM = Text("DuelBalls", "", Vector3.zero, gc.duelWindow.transform);
        gc.duelWindow.SetActive(false);
        gc.duelFinishOverlay = Obj("DuelFinishOverlay", new Vector3(0, 0, -1.5f), ui).AddComponent<PDEndOverlay>();
        gc.duelFinishOverlay.goals = Text("DuelGoals", "", new Vector3(0, 0.3f, 0), gc.duelFinishOverlay.transform);
        gc.duelFinishOverlay.defenses = Text("DuelDefenses", "", new Vector3(0, 0.1f, 0), gc.duelFinishOverlay.transform);
        gc.duelFinishOverlay.misses = Text("DuelMisses", "", new Vector3(0, -0.1f, 0), gc.duelFinishOverlay.transform);
        gc.duelFinishOverlay.moneys = Text("DuelMoneys", "", new Vector3(0, -0.3f, 0), gc.duelFinishOverlay.transform);

        // The replay camera rides an anchor on the ball, looking at the goal.
        GameObject replayAnchor = Obj("ReplayAnchor", spot);
        // With main false the replay camera is not tagged MainCamera, so Camera.main still finds
        // the match camera; it starts 1 right, 0.5 up and 1.5 behind its anchor, at world (1,
        // 0.62, -7).
        Camera replay = Cam("ReplayCamera", new Vector3(1, 0.5f, -1.5f), replayAnchor.transform, false);
        ReplayCam rc = replay.gameObject.AddComponent<ReplayCam>();
        rc.gc = gc;
        rc.mainCam = cam;
        rc.lookAtObject = mouth.transform;
        gc.replayCam = replay;
        Small(UIButton("StopReplayButton", "Stop replay", new Vector3(-1.4f, -1, 2), gcObject, "StopReplay", replay.transform));

        ShadowBlobController shadow = Obj("BallShadow", new Vector3(0, 0.01f, -5.5f)).AddComponent<ShadowBlobController>();
        shadow.gameObject.AddComponent<Projector>();
        shadow.followedObject = ball;
        Obj("MainGUI", Vector3.zero).AddComponent<MainGUI>().gc = gc;
        Obj("InitialCameraFace", Vector3.zero).AddComponent<InitialCameraFace>().cam = cam.transform;
    }

    /// <summary>A helper marker at the origin of its anchor on screen, where its moves are measured.</summary>
    static GameObject HelperMarker(string name, float x, Transform ui)
    {
        // Example: DirHelper gets an anchor at (1.3, -0.6, 2) under the camera and a 0.15 by 0.15
        // by 0.05 marker box with a collider at that anchor's origin.
        return Box(name, Vector3.zero, new Vector3(0.15f, 0.15f, 0.05f), Obj(name + "Anchor", new Vector3(x, -0.6f, 2), ui).transform);
    }

    static GameUIButton Small(GameUIButton b)
    {
        b.transform.localScale = Vector3.one * 0.1f;
        return b;
    }

    /// <summary>A hidden overlay with a question and one or two buttons.</summary>
    static Transform Dialog(string name, string question, GameObject target, Transform ui, string yes, string yesMethod, string no, string noMethod)
    {
        // Starts at local z -1.5, behind the camera; Yes sits 0.4 left and No 0.4 right, both 0.2
        // down. With no null the one button reads OK and no second is made.
        Transform t = Overlay(name, -1.5f, ui);
        Text(name + "Text", question, new Vector3(0, 0.3f, 0), t);
        Small(UIButton(yes, no == null ? "OK" : "Yes", new Vector3(-0.4f, -0.2f, 0), target, yesMethod, t));
        if (no != null) Small(UIButton(no, "No", new Vector3(0.4f, -0.2f, 0), target, noMethod, t));
        return t;
    }
}
