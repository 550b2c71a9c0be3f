/*
 * Builds the championship screen in one call. It makes a controller object with a fader and every
 * field it drives, three panels parked at x 15 for the group table, the knockout ladder and the
 * next match, corner buttons, and overlays kept out of view until used. Splash and Nodes are the
 * shared builders for flag-and-name pairs and for ladder columns. Every button targets the
 * controller object by method name.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The flag is the renderer of a zero-size box, which therefore has no collider; the name is an
    /// empty text 1.5 to its right, a child so it moves with the flag.
    /// </summary>
    static ChampNationSplash Splash(string name, Vector3 pos, Transform parent)
    {
        GameObject go = Box(name, pos, Vector3.zero, parent);
        ChampNationSplash s = go.AddComponent<ChampNationSplash>();
        s.flag = go.renderer;
        s.nameText = Text(name + "Name", "", new Vector3(1.5f, 0, 0), go.transform);
        return s;
    }

    /// <summary>
    /// Splits the 8 units from y 3.5 down to -4.5 into count equal slots and centres a node in
    /// each: with count 2 the nodes sit at 1.5 and -2.5, with count 1 at -0.5. Names are numbered
    /// from 1.
    /// </summary>
    static ChampNode[] Nodes(string name, int count, float x, Transform parent)
    {
        ChampNode[] nodes = new ChampNode[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = Box(name + (i + 1), new Vector3(x, 3.5f - (i + 0.5f) * 8f / count, 0), Vector3.zero, parent);
            nodes[i] = go.AddComponent<ChampNode>();
            nodes[i].label = Text(name + (i + 1) + "Name", "", new Vector3(0.8f, 0, 0), go.transform);
        }
        return nodes;
    }

    /// <summary>
    /// The championship screen: the group table, the ladder and the next match are panels that
    /// wait at x 15 until they roll in; overlays wait behind the camera at negative z.
    /// </summary>
    static void Championship()
    {
        Camera cam = Cam("Main Camera", Vector3.zero);
        GameObject go = Obj("_ChampScreen", Vector3.zero);
        Fader(go, cam);
        ChampScreenController c = go.AddComponent<ChampScreenController>();
        c.mainCam = cam;
        c.clickSound = go.AddComponent<AudioSource>();
        c.stageTextMesh = Text("Stage", "", new Vector3(0, 5, 10));
        c.stageTextMeshShadow = Text("StageShadow", "", new Vector3(0.05f, 4.95f, 10.1f));

        c.groupTransform = Obj("GroupPanel", new Vector3(15, 0, 10)).transform;
        c.groupTextMesh = Text("GroupName", "", new Vector3(0, 3.5f, 0), c.groupTransform);
        c.groupSplashes = new ChampNationSplash[4];
        c.groupScoreMeshes = new TextMesh[4];
        // Rows step 1.3 down from y 2 (2, 0.7, -0.6, -1.9), with a splash at x -4 and a points
        // text at x 4 in each, so index i of both arrays is the same row.
        for (int i = 0; i < 4; i++)
        {
            c.groupSplashes[i] = Splash("GroupNation" + (i + 1), new Vector3(-4, 2 - 1.3f * i, 0), c.groupTransform);
            c.groupScoreMeshes[i] = Text("GroupPoints" + (i + 1), "", new Vector3(4, 2 - 1.3f * i, 0), c.groupTransform);
        }

        c.ladderTransform = Obj("LadderPanel", new Vector3(15, 0, 10)).transform;
        c.ladderPhaseTextMesh = Text("LadderPhase", "", new Vector3(0, 4, 0), c.ladderTransform);
        // Columns run left to right at x -7, -3, 1 and 5 with 8, 4, 2 and 1 nodes; the champion
        // column is a one-node array whose only node is kept.
        c.qNodes = Nodes("Quarter", 8, -7, c.ladderTransform);
        c.sNodes = Nodes("Semi", 4, -3, c.ladderTransform);
        c.fNodes = Nodes("Final", 2, 1, c.ladderTransform);
        c.cNode = Nodes("Champion", 1, 5, c.ladderTransform)[0];
        c.playerNationIndicator = Box("PlayerIndicator", Vector3.zero, Vector3.zero, c.ladderTransform).AddComponent<Pulser>();

        c.nextMatchTransform = Obj("NextMatchPanel", new Vector3(15, 0, 10)).transform;
        Text("NextMatch", "Next match", new Vector3(0, 3, 0), c.nextMatchTransform);
        // Index 0 is the player's splash on the left, index 1 the opponent's on the right.
        c.currentMatchSplashes = new[] { Splash("MatchPlayer", new Vector3(-5, 1, 0), c.nextMatchTransform), Splash("MatchOpponent", new Vector3(2, 1, 0), c.nextMatchTransform) };
        c.playerScore = Text("RoundsWon", "", new Vector3(-1, -1, 0), c.nextMatchTransform);
        c.opponentScore = Text("RoundsLost", "", new Vector3(1, -1, 0), c.nextMatchTransform);
        Text("GoButton", "GO!", new Vector3(0, -2.5f, 0), c.nextMatchTransform);

        c.continueButton = UIButton("ContinueButton", "Continue", new Vector3(6, -4.5f, 10), go, "ContinueAction").transform;
        // This Back, the Stay button and the eliminated overlay's Back all call ToggleBackToMain.
        UIButton("BackButton", "Back", new Vector3(-6, -4.5f, 10), go, "ToggleBackToMain");
        c.music = Obj("Music", Vector3.zero);
        c.music.AddComponent<AudioSource>().Play();
        UIButton("MusicOnButton", "Music on", new Vector3(6, 5, 10), go, "musicOn");
        UIButton("MusicOffButton", "Music off", new Vector3(6, 4, 10), go, "musicOff");
        c.phaseDisplay = Obj("PhaseDisplay", new Vector3(-6, 5, 10)).AddComponent<CurrPhaseDisplay>();

        // Waits at z -9, behind the camera at the origin; its three buttons are children that move
        // with it but still send to the controller object.
        c.backToMainConfirmation = Box("BackToMainConfirmation", new Vector3(0, 0, -9), Vector3.zero).transform;
        Text("BackToMainText", "Leave the championship?", new Vector3(0, 2, 0), c.backToMainConfirmation);
        UIButton("SaveAndExitButton", "Save and exit", new Vector3(-4, 0, 0), go, "SaveAndExitAction", c.backToMainConfirmation);
        UIButton("ExitButton", "Exit", new Vector3(0, 0, 0), go, "ExitAction", c.backToMainConfirmation);
        UIButton("StayButton", "Stay", new Vector3(4, 0, 0), go, "ToggleBackToMain", c.backToMainConfirmation);

        c.eliminatedOverlay = Box("EliminatedOverlay", new Vector3(0, 0, -9), Vector3.zero).transform;
        Text("EliminatedText", "You are out of the championship", new Vector3(0, 2, 0), c.eliminatedOverlay);
        UIButton("EliminatedBackButton", "Back", new Vector3(0, 0, 0), go, "ToggleBackToMain", c.eliminatedOverlay);

        // Unlike the other overlays this one starts in front: a 20 by 12 box at z 9, just ahead of
        // everything at z 10, its texts 0.1 nearer still.
        c.initOverlay = Box("InitOverlay", new Vector3(0, 0, 9), new Vector3(20, 12, 0.1f)).transform;
        Text("InitPhase", "", new Vector3(0, 1, -0.1f), c.initOverlay);
        Text("InitRound", "", new Vector3(0, -1, -0.1f), c.initOverlay);

        // The splash waits at z -8 and is given z 8, the mirror of that, as its shown position.
        GameObject win = Obj("WinnerSplash", new Vector3(0, 0, -8));
        c.winSplash = win.AddComponent<WinnerSplash>();
        c.winSplash.text = Text("WinnerText", "", new Vector3(0, 2, 0), win.transform);
        c.winSplash.shownPosition = new Vector3(0, 0, 8);
        c.winSplashSphere = Box("WinnerSphere", Vector3.zero, Vector3.zero, win.transform);
    }
}
