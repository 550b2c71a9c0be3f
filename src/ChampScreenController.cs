/*
 * Shows the championship screen between matches. Start takes the championship record from the
 * global game state, creating or loading it when asked. It then fills the group table, knockout
 * ladder and next-match splashes needed for the current phase and builds rollOrder, the sequence
 * of panels the player steps through. RollIn places the first panel at once, and each
 * ContinueAction slides the next one in with iTween. On the last panel it saves, prepares the next
 * match and loads the game scene. A finished, non-eliminated championship instead pays the reward
 * and runs a timed winner sequence.
 */
using UnityEngine;
public class ChampScreenController : MonoBehaviour {

    public TextMesh stageTextMesh;
    public TextMesh stageTextMeshShadow;
    GameObject goButton;

    public Transform ladderTransform;
    public Transform groupTransform;
    public Transform nextMatchTransform;
    public Transform backToMainConfirmation;
    public Transform eliminatedOverlay;
    public Transform initOverlay;

    public ChampNode[] qNodes;
    public ChampNode[] sNodes;
    public ChampNode[] fNodes;
    public ChampNode cNode;

    public ChampNationSplash[] groupSplashes;
    public TextMesh[] groupScoreMeshes;
    public TextMesh groupTextMesh;

    public ChampNationSplash[] currentMatchSplashes;

    public CurrPhaseDisplay phaseDisplay;



    public Pulser playerNationIndicator;

    public Camera mainCam;

    /// <summary>
    /// Set in Start and read by every fill method, so none of them may run before Start.
    /// </summary>
    private ChampionshipInfo championship;

    /// <summary>
    /// Panels shown in order; rollOrderState is the index of the panel on screen and is only ever
    /// increased, by ContinueAction.
    /// </summary>
    private Transform[] rollOrder;
    private int rollOrderState = 0;

    public TextMesh ladderPhaseTextMesh;


    /// <summary>
    /// Panel currently at x = 0; it is null until the first RollIn, which is why both roll methods
    /// test it before moving it away.
    /// </summary>
    private Transform currentlyShownTransform;

    /// <summary>
    /// Text meshes under initOverlay; index 0 gets the phase heading and index 1 the round line, so
    /// the overlay needs at least two of them.
    /// </summary>
    private TextMesh[] initOverlayTM;
    private SceneFade fader;

    public TextMesh playerScore;
    public TextMesh opponentScore;

//SUMMARY
    public Transform continueButton;
    public WinnerSplash winSplash;
    public GameObject winSplashSphere;

    public AudioSource clickSound;

    public GameObject music;


    /// <summary>
    /// Caches the fade and overlay texts in Awake so they are ready when Start writes to them.
    /// </summary>
    void Awake()
    {
        fader = GetComponent<SceneFade>();
        initOverlayTM = initOverlay.GetComponentsInChildren<TextMesh>();
        AnalyticsManager.SendView ("Championship_scene");
    }

    void Start ()
    {

        AdManager.CreateBanner ();

        // Both creating branches set gameState back to Normal, so a later visit in Normal state
        // takes the else branch and reuses Global.championship as it stands.
        if (Global.gameState == Global.GameState.ChampBeingLoaded) {
            championship = Global.StartNewChampionship();
            championship.Load();
            Global.gameState = Global.GameState.Normal;
        } else if (Global.gameState == Global.GameState.ChampNew) {
            championship = Global.StartNewChampionship();


            Global.gameState = Global.GameState.Normal;
        } else {
            championship = Global.championship;
        }


        // Looked up by object name; only ShowGoButton uses it.
        goButton = GameObject.Find("GoButton");

        // Each phase sets its texts, fills the panels it needs and builds rollOrder before calling
        // RollIn, because RollIn indexes rollOrder with rollOrderState, which is still 0 here.
        switch (championship.phase)
        {
        	case ChampionshipInfo.ChampionshipPhase.GroupStage:
                stageTextMeshShadow.text = stageTextMesh.text = "Group stage";
                initOverlayTM[1].text = "Round " + championship.currentRound;

                // The group stage has no running match score, so both score meshes are hidden.
                playerScore.renderer.enabled = opponentScore.renderer.enabled = false;
			    HideInitOverlay();
        		FillGroup();
        		FillNextMatch();
                rollOrder = new Transform[2] { groupTransform, nextMatchTransform };
                RollIn(rollOrder[rollOrderState]);
    			break;
            case ChampionshipInfo.ChampionshipPhase.Quarter:
                stageTextMeshShadow.text = stageTextMesh.text = "Knockout stage";
				initOverlayTM[0].text = ladderPhaseTextMesh.text = "Quarter-finals!";
                initOverlayTM[1].text = "Round " + championship.currentRound;

                HideInitOverlay();

                FillGroup();

                // An eliminated player is shown only the group table, and no ladder or next match
                // is filled.
                if (championship.eliminated)
                {
                    rollOrder = new Transform[1] { groupTransform };
                }
                else
                {
                    // In the first quarter-final round the group table is shown before the ladder;
                    // later rounds of this phase skip it.
                    if (championship.currentRound == 1)
                    {
                        rollOrder = new Transform[3]
    		            {
    			            groupTransform, ladderTransform, nextMatchTransform
    		            };
                        FillLadder(1);
                        FillNextMatch();
                        playerScore.text = "" + championship.roundsWon;
                        // The opponent score is rounds already played minus rounds won: round 3
                        // with 1 win gives 3 - 1 - 1 = 1.
                        opponentScore.text = "" + (championship.currentRound - championship.roundsWon - 1);
                    }
                    else
                    {
                        rollOrder = new Transform[2]
                        {
                            ladderTransform, nextMatchTransform
                        };
                        FillLadder(1);
                        FillNextMatch();
                        playerScore.text = "" + championship.roundsWon;
                        opponentScore.text = "" + (championship.currentRound - championship.roundsWon - 1);
                    }
                }
                RollIn(rollOrder[rollOrderState]);
                break;
            case ChampionshipInfo.ChampionshipPhase.Semi:
                
                stageTextMeshShadow.text = stageTextMesh.text = "Knockout stage";
                  initOverlayTM[1].text = "Round " + championship.currentRound;
				ladderPhaseTextMesh.text = initOverlayTM[0].text = "Semi-finals!";

                HideInitOverlay();

                // FillLadder(2) also fills the quarter-final nodes, because each level fills every
                // level below it.
                FillLadder(2);
                FillNextMatch();

                rollOrder = new Transform[2]
    		    {
    			    ladderTransform, nextMatchTransform
    		    };
                RollIn(rollOrder[rollOrderState]);
    			break;
            case ChampionshipInfo.ChampionshipPhase.Final:
                
                stageTextMeshShadow.text = stageTextMesh.text = "Knockout stage";
                  initOverlayTM[1].text = "Round " + championship.currentRound;
				ladderPhaseTextMesh.text = initOverlayTM[0].text = "Finals!";

                HideInitOverlay();

                FillLadder(3);
                FillNextMatch();

                rollOrder = new Transform[2]
    		    {
    			    ladderTransform, nextMatchTransform
    		    };
                RollIn(rollOrder[rollOrderState]);
    			break;
            // Only a winner gets the summary; for an eliminated player this case sets no texts,
            // panels or rollOrder.
            case ChampionshipInfo.ChampionshipPhase.Finished:
            
                if (!championship.eliminated)
                {
                    
                    stageTextMeshShadow.text = stageTextMesh.text = "Summary";
                    ladderPhaseTextMesh.text = initOverlayTM[0].text = "Summary";
                    initOverlayTM[1].text = "";

                    FillLadder(4);

				    rollOrder = new Transform[1]
    		            {
    			            ladderTransform
    		            };
                    RollIn(rollOrder[rollOrderState]);

				    HideInitOverlay();

                    // Sets the continue button's local x to 16 for the summary screen.
                    Vector3 buttonPos = continueButton.localPosition;
                    buttonPos.x = 16;
				    continueButton.localPosition = buttonPos;

                    // WinnerEvent1 runs after 3 seconds and schedules WinnerEvent2 one second
                    // later.
                    Invoke("WinnerEvent1", 3f);

                    // The 10000 reward is added and saved to the player before
                    // ChampionshipInfo.Clear runs.
                    Global.player.moneys += 10000;

                    Global.player.Save();

                    ChampionshipInfo.Clear();
                }
    			break;
            case ChampionshipInfo.ChampionshipPhase.Failed:
                
                break;
        }
        // For an eliminated player the overlay's local z is negated, the same toggle
        // ToggleBackToMain applies to its confirmation panel, and the continue button is flipped
        // on z through Helper.
        if (championship.eliminated)
        {
            eliminatedOverlay.localPosition = new Vector3(
				eliminatedOverlay.localPosition.x,
                eliminatedOverlay.localPosition.y,
                -eliminatedOverlay.localPosition.z
            );
		    Helper.FlipLocalCoord(continueButton, "z");
	    }
    }

    void musicOn()
    {
        music.SetActive(true);
    }

    void musicOff()
    {
        music.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleBackToMain();
        }
    }

    /// <summary>
    /// Moves goButton up 5 units over one second after the given delay; MoveBy is relative, so
    /// repeated calls add up.
    /// </summary>
    void ShowGoButton(float delay)
    {
        iTween.MoveBy(goButton, iTween.Hash(
            "y", 5,
            "time", 1,
            "delay", delay
       ));
    }

    void NextMatchSplash()
    {
    }

    /// <summary>
    /// Assumes exactly four group members and four scores, where index i of both arrays describes
    /// the same team.
    /// </summary>
    void FillGroup()
    {
        groupTextMesh.text = "Group " + championship.groupName;
        for (int i = 0; i < 4; i++)
        {
            groupSplashes[i].SetNation(championship.groupMembers[i]);
            groupScoreMeshes[i].text = "" + championship.groupScores[i];
        }
    }

    /// <summary>
    /// Splash 0 always shows the player and splash 1 the current opponent.
    /// </summary>
    void FillNextMatch()
    {
		currentMatchSplashes[0].SetNation(championship.playerNation);
        currentMatchSplashes[1].SetNation(championship.currentOpponent);
    }

    /// <summary>
    /// level is cumulative: 1 fills the quarter-final nodes, 2 adds the semi-finals, 3 the final
    /// and 4 the champion node. The player indicator moves only for the highest level reached,
    /// using playerLadderPos as an index into that level's node array, so it must be valid there.
    /// Example: FillLadder(3) fills qNodes, sNodes and fNodes and moves the indicator to
    /// fNodes[playerLadderPos].
    /// </summary>
    void FillLadder(int level)
    {
        if (level > 0)
        {
            Nationality[] quarterMembers = championship.quarter;
            for (int i = 0; i < quarterMembers.Length; i++)
            {
                qNodes[i].AddNation(quarterMembers[i]);
            }
            if (level == 1)         //So we wont lose it in next rounds
            {
                playerNationIndicator.MoveToAndPlay(qNodes[championship.playerLadderPos].transform.position);
            }
        }
        if (level > 1)
        {
            Nationality[] semiMembers = championship.semi;
            for (int i = 0; i < semiMembers.Length; i++)
            {
                sNodes[i].AddNation(semiMembers[i]);
            }
            if (level == 2)
            {
                playerNationIndicator.MoveToAndPlay(sNodes[championship.playerLadderPos].transform.position);
            }
        }
        if (level > 2)
        {
            Nationality[] finalMembers = championship.final;
            for (int i = 0; i < finalMembers.Length; i++)
            {
                fNodes[i].AddNation(finalMembers[i]);
            }
            if (level == 3)
            {
                playerNationIndicator.MoveToAndPlay(fNodes[championship.playerLadderPos].transform.position);
            }
        }
        if (level == 4)
        {
            cNode.AddNation(championship.playerNation);
            playerNationIndicator.MoveToAndPlay(cNode.transform.position);
        }

        // PaintNode runs on every node and on cNode, filled or not.
        foreach (var node in qNodes)
        {
            node.PaintNode();
        }
        foreach (var node in sNodes)
        {
            node.PaintNode();
        }
        foreach (var node in fNodes)
        {
            node.PaintNode();
        }
        cNode.PaintNode();
    }

    /// <summary>
    /// Instant placement used for the first panel. The previous panel, if any, is parked at x = 15
    /// but takes t's y and z, not its own.
    /// </summary>
    void RollIn(Transform t)
    {
        if (currentlyShownTransform)
        {
            currentlyShownTransform.position = new Vector3(
                15,
                t.position.y,
                t.position.z
            );
        }
        t.position = new Vector3(
            0,
            t.position.y,
            t.position.z
        );
        currentlyShownTransform = t;
    }
    /// <summary>
    /// Animated counterpart of RollIn: the outgoing panel slides to x = -15 and t slides to x = 0,
    /// both over one second. currentlyShownTransform changes at once, before the tweens finish.
    /// </summary>
    void RollInNext(Transform t)
    {
        if (currentlyShownTransform)
        {
            iTween.MoveTo(currentlyShownTransform.gameObject, new Vector3(
                -15,
                t.position.y,
                t.position.z
            ), 1f);
        }
        iTween.MoveTo(t.gameObject, new Vector3(
            0,
            t.position.y,
            t.position.z
        ), 1f);
        currentlyShownTransform = t;
    }
    /// <summary>
    /// On the last panel of rollOrder it saves, calls InitNextMatch and loads GameScene; otherwise
    /// it pre-increments rollOrderState and slides that panel in. Example: the group stage has 2
    /// panels, so the first press brings in the next-match panel and the second starts the match.
    /// Save runs before InitNextMatch, so what is stored is the state shown on this screen.
    /// </summary>
    public void ContinueAction()
    {
        if (rollOrderState == rollOrder.Length - 1)
        {
            championship.Save();
            championship.InitNextMatch();
            fader.FadeOutAndLoad("GameScene");
        }
        else
        {
            RollInNext(rollOrder[++rollOrderState]);
        }
    }

    /// <summary>
    /// Reads Global.championship rather than the local field. A finished or eliminated championship
    /// exits and is cleared at once; otherwise the confirmation panel's local z is negated, so a
    /// second press undoes it.
    /// </summary>
    public void ToggleBackToMain()
    {
        if (Global.championship.phase == ChampionshipInfo.ChampionshipPhase.Finished || Global.championship.eliminated)
        {
            ExitAction();
        }
        else
        {
            backToMainConfirmation.localPosition = new Vector3(
                    backToMainConfirmation.localPosition.x,
                    backToMainConfirmation.localPosition.y,
                    -backToMainConfirmation.localPosition.z
                );
        }
    }
    /// <summary>
    /// Saves before leaving, unlike ExitAction, which clears the championship.
    /// </summary>
    public void SaveAndExitAction()
    {
        Global.championship.Save();
        fader.FadeOutAndLoad("MainMenu");
    }
    public void ExitAction()
    {
        ChampionshipInfo.Clear();
        fader.FadeOutAndLoad("MainMenu");
    }

    /// <summary>
    /// When eliminated, the overlay is made transparent at once and its collider disabled.
    /// Otherwise it fades out from 1 s to 2 s, and the collider is disabled at 1.5 s, halfway
    /// through the fade.
    /// </summary>
    public void HideInitOverlay()
    {
        if (championship.eliminated)
        {
            iTween.FadeTo(initOverlay.gameObject, 0f, 0f);
            initOverlay.collider.enabled = false;
        }
        else
        {
            iTween.FadeTo(initOverlay.gameObject, iTween.Hash(
                "amount", 0f,
                "delay", 1f,
                "time", 1f
                ));
            Invoke("DisableOverlayCollider", 1.5f);
        }
    }
    public void DisableOverlayCollider()
    {
        initOverlay.collider.enabled = false;
    }

    /// <summary>
    /// Slides the shown panel to world point (-15, 0, 0), unlike RollInNext, which keeps y and z.
    /// It then puts the player's flag from Resources/Textures/Flags on the sphere and turns it
    /// about z by the nation's displayRotation; a missing texture yields null through the as cast.
    /// </summary>
    public void WinnerEvent1()
    {
        if (currentlyShownTransform)
        {
            iTween.MoveTo(currentlyShownTransform.gameObject, new Vector3(
                -15,
                0,
                0
            ), 1f);
        }
        Nationality n = Global.championship.playerNation;
        winSplashSphere.renderer.material.mainTexture = Resources.Load("Textures/Flags/" + n.flagTextureName, typeof(Texture2D)) as Texture2D;
        winSplashSphere.transform.localRotation = Quaternion.Euler(0, 0, n.displayRotation);
        Invoke("WinnerEvent2", 1f);
    }
    public void WinnerEvent2()
    {
        winSplash.PlaySplash();
    }
}
