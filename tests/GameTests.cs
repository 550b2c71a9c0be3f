/*
 * Drives single matches through Match.Start, Match.Shoot and scripted Play.Run commands. It checks
 * how shots end, the two-click kick with its preview ball, the aiming markers, wind, free-kick
 * wall placement, replay, error handling, overlays and the cash-shop button. Assertions read the
 * GameController's public fields directly as well as the text Play.Run reports.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Each pair is the offset handed to Match.Shoot: 48 across scores, 30 up misses and no offset
    /// is saved by the keeper.
    /// </summary>
    [Theory]
    [InlineData(48f, 0f, "GoalText: GOAL!")]
    [InlineData(0f, 30f, "MissText: MISSED!")]
    [InlineData(0f, 0f, "SavedText: SAVED!")]
    public void ShotEndsInGoalMissOrSave(float dx, float dy, string splash)
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        // The player's lifetime totals over all three outcomes must grow by exactly one, whichever
        // outcome it was.
        int before = Global.player.totalBallsGoal + Global.player.totalBallsMissed + Global.player.totalBallsDefended;
        string shown = Match.Shoot(dx, dy);
        Assert.Contains(splash, shown);
        MatchInfo m = Global.matchInfo;
        Assert.Equal(1, m.TotalBalls());
        Assert.Equal(before + 1, Global.player.totalBallsGoal + Global.player.totalBallsMissed + Global.player.totalBallsDefended);
        Assert.Equal("" + m.ballsGoal, gc.scores[0].text);
        Assert.Equal(new[] { "" + m.ballsGoal, "" + m.ballsDefended, "" + m.ballsMissed }, gc.stats.Select(t => t.text));
        // About 2.5 seconds later the kick is ready again and the ball is back on the penalty
        // spot.
        Assert.Contains("KickButton: Ready", Play.Run("wait 2.5", "show"));
        Assert.Equal(gc.penaltyBallPoint.position, gc.ball.transform.position);
    }

    [Fact]
    public void KickTwiceFiresThePreviewFirst()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        Vector3 spot = gc.ball.transform.position;
        // The first kick click turns the button to FIRE! and starts the accuracy meter.
        string shown = Play.Run("drag DirMarker 48 0", "click KickButton", "wait 0.5", "show");
        Assert.Contains("KickButton: FIRE!", shown);
        Assert.Contains("Accuracy: ACCURACY", shown);
        // The second click lands 0.5 + (5/speed - 0.5) = 5/speed seconds after the first, for
        // example 2.5 seconds at speed 2.
        Play.Run("wait " + (5 / gc.shotSuccess.speed - 0.5f), "click KickButton", "wait 1");
        // One second on, the preview ball has run more than a unit toward the goal while the real
        // ball still waits on the spot. About 1.2 seconds later the real ball has left and the
        // keeper is past its start animation.
        Assert.True(gc.sim.transform.position.z > spot.z + 1);
        Assert.Equal(spot, gc.ball.transform.position);
        Play.Run("wait 1.2");
        Assert.True(gc.ball.transform.position.z > spot.z);
        Assert.NotEqual("start", gc.keeper.animation.playing);
    }

    [Fact]
    public void ABallThatNeverArrivesIsAMissAfterFiveSeconds()
    {
        Match.Start(MatchInfo.MatchType.Penalty);
        // A wide drag of 120 is kicked at 5/speed seconds: nothing is counted 6.8 seconds later,
        // and the miss is in by 7.2.
        Play.Run("drag DirMarker 120 0", "click KickButton", "wait " + 5 / Play.Find<ShotSuccessController>().speed, "click KickButton", "wait 6.8");
        Assert.Equal(0, Global.matchInfo.TotalBalls());
        Play.Run("wait 0.4");
        Assert.Equal(1, Global.matchInfo.ballsMissed);
    }

    [Fact]
    public void TheFailAreasCallAMissOnlyForTheRealBallAndStopThePreview()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        // Aiming 30 up sends both balls off target. At 2.5 seconds the preview has stopped and no
        // ball is counted; by 4.75 the real ball's miss is in and the preview has not moved.
        Play.Run("drag DirMarker 0 30", "click KickButton", "wait " + 5 / gc.shotSuccess.speed, "click KickButton", "wait 2.5");
        Vector3 stopped = gc.sim.transform.position;
        Assert.Equal(0, Global.matchInfo.TotalBalls());
        Play.Run("wait 2.25");
        Assert.Equal(1, Global.matchInfo.ballsMissed);
        Assert.Equal(stopped, gc.sim.transform.position);
    }

    [Fact]
    public void MarkersAimTheShotAndResetAfterIt()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        Mesh line = gc.shotSett.GetComponentInChildren<MeshFilter>().mesh;
        // Vertex 28 of the aiming line's mesh is sampled to show that the line is rebuilt when the
        // angle changes.
        Vector3 tip = line.vertices[28];
        Play.Run("drag AngleMarker 20 40");
        // The last argument is a precision: both values are rounded to two decimal places before
        // they are compared.
        Assert.Equal(5f, gc.shotSett.angleIndicator.angle, 2);
        Assert.Equal(1.2f, gc.shotSett.angleIndicator.power, 2);
        Assert.NotEqual(tip, line.vertices[28]);
        Play.Run("drag DirMarker 30 20");
        // Both expected values fit half the drag: 30 across gives 15, and 20 moves the vertical
        // from its resting -20 to -30.
        Assert.Equal(15f, gc.shotSett.dirIndicator.angleHorizontal, 2);
        Assert.Equal(-30f, gc.shotSett.dirIndicator.angleVertical, 2);
        Match.Shoot(0, 0);
        Play.Run("wait 2.5");
        // After the shot the markers are back at angle 0, power 1 and vertical -20.
        Assert.Equal(0f, gc.shotSett.angleIndicator.angle);
        Assert.Equal(1f, gc.shotSett.angleIndicator.power);
        Assert.Equal(-20f, gc.shotSett.dirIndicator.angleVertical);
    }

    [Fact]
    public void HelperMarkersTakeTouches()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        Vector3 helper = Play.Named("AngleHelper").transform.localPosition;
        Play.Run("drag AngleHelper 20 40");
        Assert.Equal(5f, gc.shotSett.angleIndicator.angle, 2);
        Assert.Equal(1.2f, gc.shotSett.angleIndicator.power, 2);
        Assert.NotEqual(helper, Play.Named("AngleHelper").transform.localPosition);
        Play.Run("drag DirHelper -30 0");
        Assert.Equal(-15f, gc.shotSett.dirIndicator.angleHorizontal, 2);
        // A helper drag of -30 gives -15 across while the vertical keeps its resting -20, and the
        // shot settings object is rotated to match.
        Assert.Equal(Quaternion.Euler(-20, -15, 0).eulerAngles, gc.shotSett.transform.rotation.eulerAngles);
    }

    [Fact]
    public void WindDriftsWhileAimingAndHoldsDuringTheShot()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        Vector2 w = gc.wind.GetWindMods();
        Play.Run("wait 1");
        // The wind changes while aiming but is frozen once the kick button is clicked.
        Assert.NotEqual(w, gc.wind.GetWindMods());
        Play.Run("click KickButton");
        w = gc.wind.GetWindMods();
        Play.Run("wait 1");
        Assert.Equal(w, gc.wind.GetWindMods());
    }

    [Fact]
    public void FreeKickPutsAWallBetweenBallAndGoal()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.FreeKick, 3);
        Vector3 ball = gc.ball.transform.position, area = gc.freeKickArea.position, wall = gc.wall.transform.position;
        // The bounds use the area's full scale on each side of its centre.
        Assert.InRange(ball.x, area.x - gc.freeKickArea.localScale.x, area.x + gc.freeKickArea.localScale.x);
        Assert.InRange(ball.z, area.z - gc.freeKickArea.localScale.z, area.z + gc.freeKickArea.localScale.z);
        // With this free-kick setting exactly two wall members are active.
        Assert.Equal(2, gc.wall.members.Count(m => m.activeSelf));
        // The wall stands between ball and keeper along z and faces back toward the ball, and the
        // camera anchor looks toward the keeper.
        Assert.InRange(wall.z, ball.z, gc.keeper.transform.position.z);
        Assert.True(Vector3.Dot(gc.wall.transform.rotation * Vector3.forward, ball - wall) > 0);
        Assert.True(Vector3.Dot(gc.camController.anchor.rotation * Vector3.forward, gc.keeper.transform.position - ball) > 0);

        Match.Start(MatchInfo.MatchType.Penalty);
        // A later penalty match leaves every wall member inactive.
        Assert.DoesNotContain(Play.Find<WallController>().members, m => m.activeSelf);
    }

    [Fact]
    public void ReplayRunsAtHalfSpeedOnTheReplayCamera()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        Match.Shoot(33, 0);
        // The replay runs at half time scale on the replay camera with the ball on its way.
        // Stopping it restores full speed, the main camera and the ball on the spot.
        Play.Run("wait 1.5", "click ReplayButton", "wait 5");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(gc.replayCam.enabled);
        Assert.False(gc.mainCam.enabled);
        Assert.True(gc.ball.transform.position.z > gc.penaltyBallPoint.position.z);
        Play.Run("click StopReplayButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gc.mainCam.enabled);
        Assert.Equal(gc.penaltyBallPoint.position, gc.ball.transform.position);
    }

    [Fact]
    public void AScriptExceptionIsLoggedAndTheGameRunsOn()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty);
        // Asking for a replay before any shot logs a NullReferenceException, and the match must
        // still play normally afterwards.
        Assert.Contains("NullReferenceException: ", Play.Run("click ReplayButton", "wait 1"));
        Play.Run("click StopReplayButton");
        Assert.True(gc.mainCam.enabled);
        Assert.Contains("SavedText: SAVED!", Match.Shoot(0, 0));
    }

    [Fact]
    public void OverlaysPauseRestartAndLeave()
    {
        Match.Start(MatchInfo.MatchType.Penalty);
        Play.Run("click BackButton");
        // The back overlay pauses time and closing it resumes it; HelpShown is 1 by then.
        Assert.Equal(0f, Time.timeScale);
        Play.Run("click ExitNoButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("HelpShown"));

        Play.Run("click ResetButton", "click ResetYesButton");
        // Restarting reloads GameScene without logging another Started_match event.
        Assert.DoesNotContain("Started_match", Play.Run("wait 2"));
        Assert.Equal("GameScene", Application.loadedLevelName);

        Assert.Contains("Quited_match", Play.Run("key Escape", "wait 0.1"));
        Assert.Equal(0f, Time.timeScale);
        // A total set just before leaving must reach PlayerPrefs, so leaving saves the player's
        // totals.
        Global.player.totalBallsGoal = 7;
        Play.Run("click ExitYesButton", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(7, PlayerPrefs.GetInt("PlayerTotalGoals"));

        Match.Start(MatchInfo.MatchType.FreeKick);
        Assert.Contains("event Game_scene FreeMode_FreeKick Started_match", Play.output.ToString());
        // From a free-kick match, the upgrade prompt leads to the shop scene.
        Play.Run("click UpgradeButton", "click UpgradeYesButton", "wait 2");
        Assert.Equal("ShopScene", Application.loadedLevelName);

        Match.Start(MatchInfo.MatchType.Penalty);
        Assert.Contains("ads: EnteredShop", Play.Run("click CashShopButton"));
        string shop = Play.Run("click CashShopYesButton", "wait 2");
        Assert.Equal("CashShopScene", Application.loadedLevelName);
        // Going to the cash shop tells ads the shop was entered and creates no banner.
        Assert.DoesNotContain("ads: CreateBanner", shop);
    }

    [Fact]
    public void CashShopButtonIsHiddenAtStatusThree()
    {
        Play.Start();
        // Status 3 holds only while the scene loads. Resetting it to 0 afterwards checks that the
        // button keeps the hidden state it got then.
        Global.UpdateCashStatus(3);
        Play.Load("GameScene");
        Global.UpdateCashStatus(0);
        GameObject button = Play.Named("CashShopButton");
        Assert.False(button.renderer.enabled);
        Assert.False(button.collider.enabled);
    }

    [Fact]
    public void LeavingAskForARatingAfterTheFirstLaunch()
    {
        Match.Start(MatchInfo.MatchType.Penalty);
        // A launch count of 2 and a challenge count of 1 are expected to bring up the rating
        // prompt on leaving.
        PlayerPrefs.SetInt("LaunchCount", 2);
        GameController.challengesCount = 1;
        string left = Play.Run("key Escape", "click ExitYesButton", "wait 2");
        Assert.Contains("rating: Show", left);
        Assert.Contains("ads: EnteredMenu", left);
    }
}
