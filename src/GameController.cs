/*
 * Runs one match of shots. Start places the ball, player, camera, free-kick wall, uniforms and
 * flags. Each shot then moves through BallState: Setup, Firing, Fired, Finished, with Replay as a
 * side path. Fire is called twice per shot: the first call opens the accuracy meter, and the
 * second launches a simulation ball and, delay seconds later, the real ball. The shot ends in
 * BallFinish, which can be reached from keeper contacts, a timeout or a forward-movement check; in
 * championship mode a random opponent shot follows before ResetShot prepares the next attempt.
 * Overlays are shown and hidden by flipping the sign of their local z.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
  /// <summary>
  /// Seconds between the second Fire and SimulationEnd launching the real ball; a replay waits the
  /// same time before FireWithoutCam.
  /// </summary>
  protected int delay = 2;
  private SceneFade fader;

  public enum BallState { Setup, Firing, Fired, Finished, Replay };
  public enum BallFinishType { None, Miss, Goal, Defended, Other };

  protected BallState state;
  protected BallFinishType currentBallFinish;

  public BallController ball;
  public SimulationBallController sim;
  public KeeperController keeper;
  public MainShotSettings shotSett;
  public WindController wind;
  public Camera replayCam;
  public Camera mainCam;
  public CameraRotationController camController;
  public ShotSuccessController shotSuccess;

  private ShotInfo shotInfo;
  /// <summary>
  /// Time.timeScale during a replay, so 0.5 plays the shot at half speed.
  /// </summary>
  private float replaySpeed = 0.5f;
  /// <summary>
  /// Shots per side before the match ends; HideOpponentOverlay adds 5 on a tie.
  /// </summary>
  private int maxBalls = 5;
  public int totalBalls;
  public int goals;
  public Animation playerModel;

  public Material playerModelUniform;
  public Material keeperModelUniform;
  public Material playerSocks;
  public Material keeperSocks;

  private float distanceFromGoal;

  public GoalSplashController goalSplash;
  public MissSplashController missSplash;
  public DefSplashController defSplash;

  public Transform penaltyBallPoint;
  public Transform freeKickArea;
  private Vector3 ballPoint;

  /// <summary>
  /// Both offsets are measured in Awake from the scene layout and reapplied in Start after the ball
  /// is moved, so the camera anchor and player keep their placed distance to the ball.
  /// </summary>
  private Vector3 ballToCamOffset;
  private Vector3 ballToPlayerOffset;

  private MatchInfo matchInfo;

  public WallController wall;

  public TextMesh[] stats;
  public TextMesh[] scores;
  public Material[] flagMaterial;
  public GameUIButton[] menuButtons;

  /// <summary>
  /// False while the opponent-turn overlay plays, so that kick and reset input is ignored.
  /// </summary>
  private bool inputReady = true;
  /// <summary>
  /// Holds the launch timestamp after the second Fire; SimBallFinished replaces it with the elapsed
  /// flight duration.
  /// </summary>
  private float flightTime;

  public AudioSource whistle;
  public AudioSource ballHitSound;
  public AudioSource ballDefendSound;
  public AudioSource ballGateSound;
  public AudioSource clickSound;

  public Vector3 ballHitKeeperPos;

  public Transform exitOverlay;
  public Transform cashShopOverlay;
  public Transform cashShopButton;
  public Transform opponentTurnOverlay;
  public Transform helpOverlay;
  public Transform upgradeOverlay;
  public Transform resetMatchOverlay;

  public TextMesh opponentShotResult;

  private bool champMode = false;

  public TextMesh ballNumTextMesh;

  public EndgameOverlayController endgameOverlay;

  public TieTextController tieTextController;

  public Renderer fieldRenderer;

  private bool isChallenge = false;
  public GameObject duelWindow;
  public TextMesh duelBallsTM;
  public PDEndOverlay duelFinishOverlay;

  // Ad And Rating Stuff
  public static int challengesCount = 0;
  /// <summary>
  /// Set once the cash shop overlay is opened, so OnDestroy skips the rating and ad logic.
  /// </summary>
  private bool goToShop = false;

  private void IncrementChallengesCount(){
    ++challengesCount;
  }

  void Awake () {
    AdManager.instance.EnteredGame();
    IncrementChallengesCount();
    // Must run before Start moves the ball, or the offsets would be taken from the new position.
    ballToCamOffset = ball.transform.position - camController.anchor.transform.position;
    ballToPlayerOffset = ball.transform.position - playerModel.transform.position;

    // With no match prepared by an earlier scene, a debug match is used so the scene can still run
    // on its own.
    if (Global.matchInfo == null)
      matchInfo = Global.DebugMatch();
    else
      matchInfo = Global.matchInfo;

    // do analytics
    Global.startedMatches++;
    // ResetAction sets startOver before the scene reloads, so a restarted match is not reported as
    // a new start.
    if (!Global.startOver) {
      if (matchInfo.matchType == MatchInfo.MatchType.Penalty) {
        if (Global.championship == null) {
          AnalyticsManager.SendView ("Game_scene_FreeMode_Penalty");
          Global.freeMode_Penalty++;
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "FreeMode_Penalty",
                                        "Started_match");
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "FreeMode_Penalty",
                                        "Global_match_counter");
        } else {
          AnalyticsManager.SendView ("Game_scene_Championship_Penalty");
          Global.championship_Penalty++;
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "Championship_Penalty",
                                        "Started_match");
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "Championship_Penalty",
                                        "Global_match_counter");
        }
      }
      else {
        if (Global.championship == null) {
          AnalyticsManager.SendView ("Game_scene_FreeMode_FreeKick");
          Global.freeMode_FreeKick++;
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "FreeMode_FreeKick",
                                        "Started_match");
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "FreeMode_FreeKick",
                                        "Global_match_counter");
        } else {
          AnalyticsManager.SendView ("Game_scene_Championship_FreeKick");
          Global.championship_FreeKick++;
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "Championship_FreeKick",
                                        "Started_match");
          AnalyticsManager.ReportEvent ("Game_scene",
                                        "Championship_FreeKick",
                                        "Global_match_counter");
        }
      }
    }
    if (isChallenge) {
      maxBalls = 5;
      menuButtons[1].SetEnabled (false);
      duelWindow.SetActive (true);
    }
    // Championship flow (opponent shots, stats panel) applies only when a championship exists and
    // this is not a challenge.
    champMode = Global.championship != null && !isChallenge;
  }

	void Start () {
    // When Global.cashStatus is 3, every child of the cash shop button has its renderer and
    // collider turned off, which hides it and makes it unclickable.
    if (Global.cashStatus == 3) {
      foreach (Transform i in cashShopButton) {
        if (i.renderer)
          i.renderer.enabled = false;
        if (i.collider)
          i.collider.enabled = false;
      }
    }
    fader = GetComponent<SceneFade>();
    // Free kicks get a random spot, penalties use the fixed penalty mark, and any other type keeps
    // the ball where it stands.
    switch(matchInfo.matchType)
    {
    case MatchInfo.MatchType.FreeKick :
      RandomFreeKickPosition();
      break;
    case MatchInfo.MatchType.Penalty :
      ballPoint = penaltyBallPoint.position;
      break;
    default :
      ballPoint = ball.transform.position;
      break;
    }
    //resets ball position (to avoid setting it in the Editor)
    ball.transform.position = sim.transform.position = ballPoint;

    // Measured from ball to keeper; it places the camera and is stored on each ShotInfo.
    distanceFromGoal = Vector3.Distance(ball.transform.position,
                                        keeper.transform.position);

    camController.ChangeAnchorPos(ball.transform.position - ballToCamOffset, distanceFromGoal);

    playerModel.transform.position = ball.transform.position - ballToPlayerOffset;
    if(matchInfo.matchType == MatchInfo.MatchType.FreeKick)
    {
      // calculates wall center with orientation towards the ball
      Vector3 wallCenter = wall.transform.position;
      float y = wallCenter.y;
      // The wall is positioned at this vector itself, not at keeper position plus the vector: ball
      // (10,0,20) and keeper (0,0,0) give dir (9,0,18), so the wall stands at (9, y, 18) at its
      // original height. The camera faces the opposite way, toward the keeper.
      Vector3 dir = (ballPoint - keeper.transform.position) * 0.9f;
      wall.transform.rotation = Quaternion.LookRotation(dir);
      camController.ChangeRotation(Quaternion.LookRotation(-dir));
      dir.y = y;
      wall.transform.position = dir;

      wall.ChangeMemberNum(2);
    }
    else
      wall.enabled = false;
    // A null texture name leaves the uniform material untextured.
    if(matchInfo.player.uniformTextureName == null)
      playerModelUniform.mainTexture = null;
    else
      playerModelUniform.mainTexture = Resources.Load("Textures/Uniforms/" + matchInfo.player.uniformTextureName, typeof(Texture2D)) as Texture2D;

    playerSocks.color = matchInfo.player.sockColor;

    if(matchInfo.opponent.uniformTextureName == null)
      keeperModelUniform.mainTexture = null;
    else
      keeperModelUniform.mainTexture = Resources.Load("Textures/Uniforms/" + matchInfo.opponent.uniformTextureName, typeof(Texture2D)) as Texture2D;

    keeperSocks.color = matchInfo.opponent.sockColor;

    playerModel.Play("idle");
    // Only one of the two panels is toggled by its z flip: the stats panel in championship mode,
    // the score panel otherwise.
    if(champMode)
      SwapLocalZ(stats[0].transform.parent);
    else
      SwapLocalZ(scores[0].transform.parent);

    flagMaterial[0].mainTexture = Resources.Load("Textures/Flags/" + matchInfo.player.flagTextureName, typeof(Texture2D)) as Texture2D;
    flagMaterial[1].mainTexture = Resources.Load("Textures/Flags/" + matchInfo.opponent.flagTextureName, typeof(Texture2D)) as Texture2D;

    ballNumTextMesh.text = "BALL 1";

    // The overlay and all its children start fully transparent, so the later iTween.FadeTo can
    // raise their alpha.
    opponentTurnOverlay.renderer.material.color = new Color(0, 0, 0, 0);
    foreach(Transform i in opponentTurnOverlay) {
      Color c = i.renderer.material.color;
      c.a = 0;
      i.renderer.material.color = c;
    }
  }

  /// <summary>
  /// Rating and ad handling when the scene closes, skipped when leaving for the shop or restarting.
  /// On the first launch after more than one game, and on later launches when the rater has never
  /// been shown, it tries the rating window. If the window does not show it falls back to the menu
  /// ad, and if it does show it creates a banner. Only the branches with more than one game reset
  /// challengesCount.
  /// </summary>
  void OnDestroy() {
    // Shows Rating Window
    if (goToShop || Global.startOver)
      return;
    if (PlayerPrefs.GetInt("LaunchCount", 0) == 1 && challengesCount > 1) {
      if (!RatingManager.Show())
        AdManager.instance.EnteredMenu();
      else AdManager.CreateBanner();
      challengesCount = 0;
    }
    else if (PlayerPrefs.GetInt("LaunchCount", 0) > 1 && challengesCount == 1
          && !RatingManager.hasRatedThisSession && PlayerPrefs.GetInt("RaterShown") == 0) {
      if (!RatingManager.Show())
        AdManager.instance.EnteredMenu();
      else AdManager.CreateBanner();
    }
    else if (PlayerPrefs.GetInt("LaunchCount", 0) > 1 && challengesCount > 1
          && PlayerPrefs.GetInt("RaterShown") == 0) {
      if (!RatingManager.Show())
        AdManager.instance.EnteredMenu();
      else AdManager.CreateBanner();
      challengesCount = 0;
    }
    else {
      // All remaining cases just show a banner.
      AdManager.CreateBanner();
    }
  }

  void Update() {
    // Escape goes through the same path as the on-screen back button.
    if(Input.GetKeyDown(KeyCode.Escape)) {
      BackToMainAction();
    }
  }

  void StopPlayer() {
    playerModel.Stop();
  }

	/// <summary>
	/// The first call (Setup) pauses the wind, snapshots the aim into ShotInfo and starts the
	/// accuracy meter. The second call (Firing) applies the meter error and launches the simulation
	/// ball. Calls in any other state do nothing.
	/// </summary>
	public void Fire() {

    switch (state) {
      case BallState.Setup :
          wind.PauseWind();
          shotInfo = CreateShotInfo();
          shotInfo.distanceToGoal = distanceFromGoal;
          // The meter speed scales with difficulty, so a difficulty of 0.5 runs it at 1.5.
          shotSuccess.ChangeSpeed(shotInfo.difficulty * 3f);
          shotSuccess.Toggle(true, false);
          state = BallState.Firing;
          ball.ReadyToFire(true);
          menuButtons[0].ChangeText("FIRE!");

        break;
			case BallState.Firing :
          shotSuccess.Toggle(false, false);
          // The error is read when the meter stops, so it changes the direction and power that
          // both balls will use.
          shotInfo.AdjustByError(shotSuccess.GetError());
          state = BallState.Fired;

          // The simulation ball flies first; its flight is timed by SimBallFinished to plan the
          // keeper's move, and the real ball follows delay seconds later in SimulationEnd.
          sim.transform.position = ball.transform.position;
          sim.Fire(shotInfo);
          Invoke("SimulationEnd", delay);

          playerModel.Play("kick");
          // The kick clip's length decides when the player blends back to idle.
          Invoke("FadeAnimToIdle", playerModel.GetClip("kick").length);
          menuButtons[0].SetEnabled(false);

          flightTime = Time.time;
          whistle.Play();

        break;
		}
  }

  /// <summary>
  /// Two fallbacks end a shot that never reports a result: a Miss after 5 seconds, and a Miss after
  /// 1 second if the ball has not moved forward.
  /// </summary>
  private void SimulationEnd() {
    Invoke("ShotTimeout", 5);
    FireForReal();
    Invoke("CheckBallPosition", 1);
  }

  /// <summary>
  /// Only the first call while the state is Fired counts, because the state then switches to
  /// Finished; the timeout and movement checks are cancelled so they cannot score the same shot
  /// twice.
  /// </summary>
  public void BallFinish(BallFinishType finishType)
  {
    if(state == BallState.Fired)
    {
      CancelInvoke("ShotTimeout");
      CancelInvoke("CheckBallPosition");
      totalBalls++;
      state = BallState.Finished;

      // A ball that touched the keeper and then missed is counted as Defended.
      if( finishType == BallFinishType.Miss && keeper.gotHitByBall ) {
        finishType = BallFinishType.Defended;
      }

      switch(finishType)
      {
        case BallFinishType.None :
          break;
        case BallFinishType.Miss :
          missSplash.PlaySplash();
          matchInfo.ballsMissed++;
          Global.player.totalBallsMissed++;
          break;
        case BallFinishType.Goal :
          goals++;
          matchInfo.ballsGoal++;
          goalSplash.PlaySplash();
          Global.player.totalBallsGoal++;
          break;
        case BallFinishType.Defended :
          matchInfo.ballsDefended++;
          defSplash.PlaySplash();
          Global.player.totalBallsDefended++;
          break;
        case BallFinishType.Other :
          break;
      }

      UpdateStats();
      scores[0].text = "" + matchInfo.ballsGoal;
      MakeReplayAvailable();

      // In championship mode, the overlay fades to 0.8 alpha over 1 s after a 2 s wait. The result
      // text is shrunk to almost nothing so OpponentShot can scale it up. OpponentShot runs at 3.1
      // s, just after the fade ends.
      if(champMode) {
        inputReady = false;
        SwapLocalZ(opponentTurnOverlay);
        iTween.FadeTo(opponentTurnOverlay.gameObject,
                                iTween.Hash("amount", 0.8f,
                                            "time", 1,
                                            "delay", 2f));

        opponentShotResult.transform.localScale = new Vector3(0.0001f,
                                                              0.0001f,
                                                              0.0001f);

        Invoke("OpponentShot", 3.1f);
      } else if(isChallenge) {
        // A challenge ends once totalBalls reaches maxBalls.
        if(totalBalls == maxBalls) {
          FinishGame();
        } else {
          duelBallsTM.text = "Ball " + (totalBalls + 1) + "/10";
          Invoke("ResetShot", 2f);
        }
      } else {
        Invoke("ResetShot", 2f);
      }
      // Runs right away, while ResetShot itself is delayed.
      ResetSettings();
    }
  }

/// <summary>
/// Ignored while a shot is in flight (Fired). The wind resumes with true only when the previous
/// state was Finished or Replay.
/// </summary>
public void ResetShot() {
    if(state != BallState.Fired) {
      camController.Reset(false);
      wind.ResumeWind(state != BallState.Firing &&
                      state != BallState.Setup);
      playerModel.Play("idle");
      shotSuccess.Toggle(false, true);
      state = BallState.Setup;
      // Restores normal speed, since a replay slows time down.
      Time.timeScale = 1;
      ball.BallReset();
      ball.ReadyToFire(false);
      sim.BallReset();

      sim.transform.position = ball.transform.position;


      keeper.Reset(true);

      // Pending callbacks from the last shot or replay are cancelled so they cannot act on the new
      // shot.
      CancelInvoke("ShotTimeout");
      CancelInvoke("CheckBallPosition");
      CancelInvoke("FadeAnimToIdle");
      CancelInvoke("FireWithoutCam");
      goalSplash.CancelInvoke("CamShake");
      menuButtons[0].EnableWithText("Ready");
    }
  }

  /// <summary>
  /// Fires the stored shotInfo again at replaySpeed through the replay camera, so a shot must have
  /// been created first. The keeper is moved using the measured flight time, not a new simulation.
  /// </summary>
  public void ReplayLast() {
    if(state != BallState.Fired) {
      CancelInvoke("FadeAnimToIdle");
      CancelInvoke("ShotTimeout");

      camController.Reset(true);
      Time.timeScale = replaySpeed;
      ball.BallReset();
      state = BallState.Replay;
      Invoke("FireWithoutCam", delay);

      mainCam.enabled = false;
      replayCam.enabled = true;

      playerModel.Stop();
      playerModel.Play("kick");

      keeper.Reset(false);
      keeper.MoveToShotPosition(shotInfo.flightTime);

    }
  }

  /// <summary>
  /// Also runs ResetShot, so ending a replay always prepares a fresh shot.
  /// </summary>
  public void StopReplay() {
    Time.timeScale = 1;
    replayCam.enabled = false;
    mainCam.enabled = true;
    ResetShot();
  }

  /// <summary>
  /// Random.Range with ints excludes the upper bound, so the opponent scores 1 time in 3 on
  /// penalties and 1 time in 4 on free kicks.
  /// </summary>
  private void OpponentShot() {
    bool result = matchInfo.matchType == MatchInfo.MatchType.Penalty ?
                      Random.Range(0, 3) == 0 : Random.Range(0, 4) == 0;
    if(result) {
      opponentShotResult.renderer.material.color = Color.red;
      opponentShotResult.text = "SCORED!";
      scores[1].text = "" + ++matchInfo.opponentGoals;
    } else {
      opponentShotResult.renderer.material.color = Color.green;
      opponentShotResult.text = "MISSED!";
    }

    // The result text grows to 0.0035 over 2 s, with an easeOutBack overshoot.
    iTween.ScaleTo(opponentShotResult.gameObject,
                            iTween.Hash("x", 0.0035f,
                                        "y", 0.0035f,
                                        "z", 0.0035f,
                                        "time", 2,
                                        "easetype", iTween.EaseType.easeOutBack));

    // After 3 s the overlay fades out over 1 s, and HideOpponentOverlay runs when that fade ends.
    Invoke("FadeOutOpponentOverlay", 3);
  }

  private void FadeOutOpponentOverlay() {
    iTween.FadeTo(opponentTurnOverlay.gameObject, 0, 1);

    Invoke("HideOpponentOverlay", 1);
  }

  /// <summary>
  /// Input is unlocked and the overlay moved away. When TotalBalls reaches maxBalls, a level score
  /// adds five more shots: 3–3 after 5 gives maxBalls 10 and the label "BALL 6". Any other score
  /// finishes the game.
  /// </summary>
  private void HideOpponentOverlay() {
    inputReady = true;
    SwapLocalZ(opponentTurnOverlay);
    int totalBallQtd = matchInfo.TotalBalls();
    if(totalBallQtd == maxBalls) {
      if(matchInfo.ballsGoal == matchInfo.opponentGoals) {
        maxBalls += 5;
        tieTextController.PlayTie(maxBalls);
        ballNumTextMesh.text = "BALL " + (totalBallQtd + 1);
        Invoke("ResetShot", 1);
      } else {
        FinishGame();
      }
    } else {
      ballNumTextMesh.text = "BALL " + (totalBallQtd + 1);
      Invoke("ResetShot", 1);
    }
  }

  public void ResetSettings() {
    ball.settings.ResetSettings();
  }

  private void ShotTimeout() {
    BallFinish(BallFinishType.Miss);
  }

  private void CheckBallPosition() {
    if(!ball.HasMovedForward()) {
      BallFinish(BallFinishType.Miss);
    }
  }

  /// <summary>
  /// The replay launch skips the camera move and the hit sound that FireForReal adds.
  /// </summary>
  private void FireWithoutCam() {
    ball.Fire(shotInfo);
  }

  private void FireForReal() {
    ball.Fire(shotInfo);
    camController.MoveOnShot();
    ballHitSound.Play();
  }

  private ShotInfo CreateShotInfo() {
    return new ShotInfo(ball.transform.position,
                        shotSett.GetDirection(),
                        shotSett.angleIndicator.power,
                        shotSett.GetSpinAngle(),
                        distanceFromGoal,
                        wind.GetWindMods());
  }

  private void FadeAnimToIdle() {
    playerModel.CrossFade("idle", 2f);
  }

  /// <summary>
  /// Each of x and z is offset from the area's centre by a random sign times Random.value times
  /// that axis's scale, so localScale acts as a half-extent. For example, centre x 0, scale 4, sign
  /// -1 and value 0.5 give x = -2.
  /// </summary>
  private void RandomFreeKickPosition()
  {
    ballPoint = new Vector3(freeKickArea.position.x + (Random.Range(0,2) == 0 ? -1f : 1f) * Random.value * freeKickArea.localScale.x,
                                    freeKickArea.position.y,
                                    freeKickArea.position.z + (Random.Range(0,2) == 0 ? -1f : 1f) * Random.value * freeKickArea.localScale.z);
  }

  public void SimBallFinished()
  {
    // Turns the launch timestamp into a duration. The keeper gets that duration plus 1.5 s,
    // because the real ball launches later than the simulation.
    flightTime = Time.time - flightTime;
    shotInfo.flightTime = flightTime;
    keeper.MoveToShotPosition(shotInfo.flightTime + 1.5f);
  }

  private void UpdateStats()
  {
    stats[0].text = "" + matchInfo.ballsGoal;
    stats[1].text = "" + matchInfo.ballsDefended;
    stats[2].text = "" + matchInfo.ballsMissed;
  }

  private void MakeReplayAvailable()
  {
  }

  private void KickAction() {
    if(inputReady) {
      clickSound.Play();
      Fire();
    }
  }

  /// <summary>
  /// startOver is set before the inputReady check, so it stays set even when the overlay is not
  /// shown.
  /// </summary>
  private void ResetAction() {
    Global.startOver = true;
    if(inputReady) {
      SwapLocalZ(resetMatchOverlay);
    }
  }

  private void ReplayAction() {
  }

  private void ToggleExitOverlay() {
    clickSound.Play();
    exitOverlay.localPosition = new Vector3(0,
                                            0,
                                            - exitOverlay.localPosition.z);
    // The game pauses while the overlay sits at non-negative z (shown) and resumes when it flips
    // back to negative.
    Time.timeScale = exitOverlay.localPosition.z < 0 ? 1 : 0;
  }

  public void BackToMainAction() {
    // do analytics
    if (matchInfo.matchType == MatchInfo.MatchType.Penalty) {
      if (Global.championship == null) {
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "FreeMode_Penalty",
                                      "Quited_match");
      } else {
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "Championship_Penalty",
                                      "Quited_match");
      }
    }
    else {
      if (Global.championship == null) {
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "FreeMode_FreeKick",
                                      "Quited_match");
      } else {
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "Championship_FreeKick",
                                      "Quited_match");
      }
    }

    // When the end-of-match overlay sits at local z 0.2, Back reports the result to the
    // championship instead of opening the exit overlay.
    if(endgameOverlay.transform.localPosition.z == 0.2f) {
      BackToChampAction();
    } else {
      ToggleExitOverlay();
    }
  }

  private void BackToMainConfirmAction() {
    clickSound.Play();
    Global.player.SendScore();
    fader.FadeOutAndLoad("MainMenu");
    // Resets time scale, since the exit overlay may have paused the game.
    Time.timeScale = 1;
  }

  private void BackToChampAction() {
    clickSound.Play();
    // Both scores go to the championship before leaving the scene.
    Global.championship.AdvancePhase(matchInfo.ballsGoal, matchInfo.opponentGoals);
    Global.player.SendScore();
    fader.FadeOutAndLoad("ChampionshipScene");
  }

  /// <summary>
  /// Records where the ball touched the keeper; if it has not moved forward from there 1 s later,
  /// the shot counts as Defended.
  /// </summary>
  public void BallHitKeeper() {
    Invoke("CheckIfBallIsStillGoing", 1f);
    ballHitKeeperPos = ball.transform.position;
  }

  private void CheckIfBallIsStillGoing() {
    if(!ball.HasMovedForwardFrom(ballHitKeeperPos)) {
      BallFinish(BallFinishType.Defended);
    }
  }

  private void FinishGame() {
    if (matchInfo.matchType == MatchInfo.MatchType.Penalty) {
      if (Global.championship == null) {
        AnalyticsManager.SendView ("Game_scene_FreeMode_Penalty");
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "FreeMode_Penalty",
                                      "Finished_match");
      } else {
        AnalyticsManager.SendView ("Game_scene_Championship_Penalty");
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "Championship_Penalty",
                                      "Finished_match");
      }
    }
    else {
      if (Global.championship == null) {
        AnalyticsManager.SendView ("Game_scene_FreeMode_FreeKick");
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "FreeMode_FreeKick",
                                      "Finished_match");
      } else {
        AnalyticsManager.SendView ("Game_scene_Championship_FreeKick");
        AnalyticsManager.ReportEvent ("Game_scene",
                                      "Championship_FreeKick",
                                      "Finished_match");
      }
    }

    // The match is closed before either end overlay is shown.
    matchInfo.FinishMatch();
    if(isChallenge) {
      duelFinishOverlay.Show();
    }
    else {
      endgameOverlay.PlayOverlay();
    }
  }

  /// <summary>
  /// Mirrors local z (0.2 becomes -0.2 and back), which is how every overlay here is shown or
  /// hidden; calling it twice restores the original place.
  /// </summary>
  private void SwapLocalZ(Transform t) {
    t.localPosition = new Vector3(t.localPosition.x,
                                  t.localPosition.y,
                                  - t.localPosition.z);
  }

  private void GoToCashShopAction() {
    clickSound.Play();
    SwapLocalZ(cashShopOverlay);
    AdManager.instance.EnteredShop();
    goToShop = true;
  }

  private void GoToCashShopConfirmAction() {
    clickSound.Play();
    // Stores the current level index on Global before loading the shop scene.
    Global.jumpedToShopFromScene = Application.loadedLevel;
    fader.FadeOutAndLoad("CashShopScene");
  }

  private void HideHelpAction() {
    SwapLocalZ(helpOverlay);
    // Saves the flag at once so the help stays dismissed.
    PlayerPrefs.SetInt("HelpShown", 1);
    PlayerPrefs.Save();
  }

  private void UpgradeAction() {
    SwapLocalZ(upgradeOverlay);
  }

  private void GoToUpgradeConfirmation() {
    fader.FadeOutAndLoad("ShopScene");
  }

  private void ResetMatchConfirmation() {
    // Reloads the game scene; with startOver set by ResetAction, Awake skips start reporting and
    // OnDestroy skips the rating logic.
    matchInfo.ResetMatch();
    fader.FadeOutAndLoad("GameScene");
  }

  private void PDAction() {
    if(champMode) {
      Global.championship.Save();
    }
  }
}
