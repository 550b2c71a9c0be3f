/*
 * Tests for the championship rules, match rewards, player saving and ball flight, each starting
 * from Play.Start, which resets the prefs file and global state so that no case sees another's
 * results. NewChampionship fixes the player's nation before the draw, Quarter builds a group
 * result on top of it, and PlayPhase feeds one result per round into AdvancePhase. The knockout
 * and save tests rely on these helpers being called in that order: draw, optional group letter,
 * scores, advance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    static ChampionshipInfo NewChampionship(string group = null)
    {
        Play.Start();
        // Set before the draw, so the draw can place this nation first in groupMembers, as the
        // first test expects.
        Global.player.currentNation = Global.nations[3];
        ChampionshipInfo c = Global.StartNewChampionship();
        // Overrides the drawn letter after the draw, so the ladder slot tests get a fixed group
        // whatever the seed picks.
        if (group != null) c.groupName = group;
        return c;
    }

    /// <summary>A championship in the quarter-finals, the player top of the group.</summary>
    static ChampionshipInfo Quarter(string group)
    {
        ChampionshipInfo c = NewChampionship(group);
        // Scores follow groupMembers order: the player at index 0 with 9 tops the group, and index
        // 3 with 6 is second.
        c.groupScores = new[] { 9, 3, 0, 6 };
        // The phase is set directly instead of playing three group rounds.
        c.phase = ChampionshipInfo.ChampionshipPhase.Quarter;
        c.AdvanceFromGroup();
        return c;
    }

    /// <summary>Wins (1:0) or losses (0:1) until the phase changes.</summary>
    static void PlayPhase(ChampionshipInfo c, params bool[] wins)
    {
        // Each call is one round, a win recorded as 1:0 and a loss as 0:1, so the caller passes as
        // many results as the phase needs.
        foreach (bool w in wins) c.AdvancePhase(w ? 1 : 0, w ? 0 : 1);
    }

    [Fact]
    public void NewChampionshipDrawsAGroupAroundThePlayer()
    {
        ChampionshipInfo c = NewChampionship();
        Assert.Same(Global.nations[3], c.groupMembers[0]);
        Assert.Equal(4, c.groupMembers.Distinct().Count());
        Assert.Same(c.groupMembers[1], c.currentOpponent);
        Assert.Contains(c.groupName, new[] { "A", "B", "C", "D" });
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.GroupStage, c.phase);
    }

    [Fact]
    public void GroupRoundsScoreAndMoveToTheNextOpponent()
    {
        ChampionshipInfo c = NewChampionship();
        // A 2:1 win gives the player 3 points, and the sum of 6 means the other group pairing is
        // also scored in the same round.
        c.AdvancePhase(2, 1);
        Assert.Equal(3, c.groupScores[0]);
        Assert.Equal(2, c.currentRound);
        Assert.Same(c.groupMembers[2], c.currentOpponent);
        Assert.Equal(6, c.groupScores.Sum());
        // A 1:1 draw leaves the player at 3 while the group total still rises by 6.
        c.AdvancePhase(1, 1);
        Assert.Equal(3, c.groupScores[0]);
        Assert.Same(c.groupMembers[3], c.currentOpponent);
        Assert.Equal(12, c.groupScores.Sum());
        // The third call needs no score to close the group stage and reset the round counter to 1.
        c.AdvancePhase();
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.Quarter, c.phase);
        Assert.Equal(1, c.currentRound);
    }

    [Theory]
    [InlineData("A", 0, 5)]
    [InlineData("B", 4, 1)]
    [InlineData("C", 2, 7)]
    [InlineData("D", 6, 3)]
    public void GroupPlaceAndLetterGiveTheLadderSlot(string group, int firstSlot, int secondSlot)
    {
        ChampionshipInfo c = NewChampionship(group);
        c.groupScores = new[] { 9, 3, 0, 6 };
        c.AdvanceFromGroup();
        Assert.Equal(firstSlot, c.playerLadderPos);
        Assert.Same(c.playerNation, c.quarter[firstSlot]);
        // Ladder slots are paired by flipping the lowest bit, so slot 2 meets slot 3 and slot 5
        // meets slot 4.
        Assert.Same(c.currentOpponent, c.quarter[firstSlot ^ 1]);
        Assert.Contains(c.currentOpponent, c.groupMembers.Skip(1));
        // All eight ladder places hold different nations.
        Assert.Equal(8, c.quarter.Distinct().Count());

        c = NewChampionship(group);
        // Here index 1, with 9, wins the group, so the player is second and meets that winner.
        c.groupScores = new[] { 6, 9, 0, 3 };
        c.AdvanceFromGroup();
        Assert.Equal(secondSlot, c.playerLadderPos);
        Assert.Same(c.groupMembers[1], c.currentOpponent);
        Assert.Same(c.groupMembers[1], c.quarter[secondSlot ^ 1]);
        Assert.False(c.eliminated);
    }

    [Fact]
    public void TiesGoToThePlayerAndTwoBetterTeamsEliminate()
    {
        ChampionshipInfo c = NewChampionship("A");
        // Three teams on 6 rank the player first, so ties count for the player.
        c.groupScores = new[] { 6, 6, 6, 0 };
        c.AdvanceFromGroup();
        Assert.Equal(0, c.playerLadderPos);
        Assert.Same(c.groupMembers[1], c.currentOpponent);

        c = NewChampionship("A");
        // Index 1 on 9 and index 2 on 6 both beat the player's 3, which eliminates the player; the
        // opponent is then the runner-up.
        c.groupScores = new[] { 3, 9, 6, 0 };
        c.AdvanceFromGroup();
        Assert.True(c.eliminated);
        Assert.Same(c.groupMembers[1], c.groupWinner);
        Assert.Same(c.groupMembers[2], c.currentOpponent);
    }

    [Fact]
    public void KnockoutsNeedTwoWinsOfThreeThroughToTheFinal()
    {
        ChampionshipInfo c = Quarter("C");
        // Two wins out of three pass the phase; group C's winner at slot 2 goes to semi slot 1,
        // its ladder position halving each phase (2, 1, then 0 in the final).
        PlayPhase(c, true, false, true);
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.Semi, c.phase);
        Assert.False(c.eliminated);
        Assert.Equal(1, c.playerLadderPos);
        Assert.Same(c.playerNation, c.semi[1]);
        Assert.Same(c.semi[0], c.currentOpponent);
        Assert.Contains(c.semi[2], new[] { c.quarter[4], c.quarter[5] });
        // A new phase restarts at round 1 with no rounds won.
        Assert.Equal(new[] { 1, 0 }, new[] { c.currentRound, c.roundsWon });

        PlayPhase(c, false, true, true);
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.Final, c.phase);
        Assert.Equal(0, c.playerLadderPos);
        Assert.Same(c.playerNation, c.final[0]);
        Assert.Same(c.final[1], c.currentOpponent);
        Assert.Contains(c.final[1], new[] { c.semi[2], c.semi[3] });

        // The third match is still played after two wins, and winning the final finishes the
        // championship without elimination.
        PlayPhase(c, true, true, false);
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.Finished, c.phase);
        Assert.False(c.eliminated);
    }

    [Fact]
    public void OneKnockoutWinEliminatesButThePhaseGoesOn()
    {
        ChampionshipInfo c = Quarter("B");
        Nationality opponent = c.currentOpponent;
        // One win of three eliminates, yet the phase still advances and the opponent takes the
        // player's semi slot: group B's slot 4 becomes semi slot 2.
        PlayPhase(c, false, true, false);
        Assert.True(c.eliminated);
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.Semi, c.phase);
        Assert.Same(opponent, c.semi[2]);

        c = Quarter("B");
        PlayPhase(c, true, true, false);
        opponent = c.currentOpponent;
        PlayPhase(c, false, true, false);
        Assert.True(c.eliminated);
        Assert.Equal(ChampionshipInfo.ChampionshipPhase.Final, c.phase);
        // The winning opponent fills the player's final slot, leaving the player out of the final.
        Assert.Same(opponent, c.final[c.playerLadderPos]);
        Assert.DoesNotContain(c.playerNation, c.final);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(9)]
    public void SaveThenLoadRestoresEachPhase(int wins)
    {
        // Three calls close the group, and three more close each knockout phase, so 3, 6 and 9
        // wins reach the quarter, semi and final, while 4 and 7 stop mid-phase.
        ChampionshipInfo c = NewChampionship("D");
        PlayPhase(c, Enumerable.Repeat(true, wins).ToArray());
        // With no wins, one loss moves the group to round 2, which the load must restore.
        if (wins == 0) c.AdvancePhase(0, 1);
        c.currentScores = new Vector2(2, 1);
        c.Save();
        // Cleared so that the loaded player nation can only come from the saved data.
        Global.player.currentNation = null;
        ChampionshipInfo l = new ChampionshipInfo();
        l.Load();
        Assert.Equal(c.phase, l.phase);
        Assert.Equal(c.playerLadderPos, l.playerLadderPos);
        Assert.Same(c.playerNation, l.playerNation);
        Assert.Same(c.currentOpponent, l.currentOpponent);
        Assert.Equal(c.currentScores, l.currentScores);
        // Group members and scores are compared only while the group result still matters, up to
        // the quarter.
        if (wins <= 3)
        {
            Assert.Equal(c.groupMembers, l.groupMembers);
            Assert.Equal(c.groupScores, l.groupScores);
        }
        if (wins == 0) Assert.Equal(2, l.currentRound);
        Assert.Equal(new object[] { c.currentRound, c.roundsWon, c.groupName }, new object[] { l.currentRound, l.roundsWon, l.groupName });
        if (wins >= 3) Assert.Equal(c.quarter, l.quarter);
        if (wins >= 6) Assert.Equal(c.semi, l.semi);
        if (wins >= 9) Assert.Equal(c.final, l.final);
    }

    [Fact]
    public void ClearForgetsTheSavedChampionship()
    {
        NewChampionship().Save();
        Assert.True(Global.CanLoadChampionship());
        ChampionshipInfo.Clear();
        Assert.False(Global.CanLoadChampionship());
        ChampionshipInfo c = NewChampionship();
        Nationality[] drawn = c.groupMembers.ToArray();
        // Loading after Clear finds nothing, so the freshly drawn group stays as it was.
        c.Load();
        Assert.Equal(drawn, c.groupMembers);
    }

    [Fact]
    public void FinishedMatchPaysCoinsByTierAndResult()
    {
        Play.Start();
        Global.player.moneys = 50;
        MatchInfo won = new MatchInfo(Global.nations[0], Global.nations[1], MatchInfo.MatchType.Penalty, 2) { ballsGoal = 3, opponentGoals = 1 };
        won.FinishMatch();
        Assert.True(won.matchWonByPlayer);
        // Tier 2 and a 3:1 win give a random base of 100 to 199, times the tier, times 2, plus
        // 100: 500 to 896, always 100 more than a multiple of 4.
        Assert.InRange(won.rewardedMoneys, 100 * 2 * 2 + 100, 199 * 2 * 2 + 100);
        Assert.Equal(0, (won.rewardedMoneys - 100) % 4);
        // The reward is added to the 50 already held and saved to prefs.
        Assert.Equal(50 + won.rewardedMoneys, PlayerPrefs.GetInt("PlayerMoney"));

        MatchInfo tie = new MatchInfo(Global.nations[0], Global.nations[1], MatchInfo.MatchType.FreeKick, 3) { ballsGoal = 2, opponentGoals = 2 };
        tie.FinishMatch();
        Assert.False(tie.matchWonByPlayer);
        // A 2:2 draw at tier 3 pays base times 3 with no bonus, 300 to 597.
        Assert.InRange(tie.rewardedMoneys, 300, 597);
        Assert.Equal(0, tie.rewardedMoneys % 3);
    }

    [Fact]
    public void PlayerIsSavedLoadedAndPays()
    {
        Play.Start();
        Player p = Global.player;
        p.moneys = 120;
        p.totalBallsGoal = 4;
        p.totalBallsMissed = 5;
        p.totalBallsDefended = 6;
        p.Save();
        // Zeroed so each value checked below must come from Load.
        p.moneys = p.totalBallsGoal = p.totalBallsMissed = p.totalBallsDefended = 0;
        p.Load();
        // Upgrade levels not set in the test load as 10.
        Assert.Equal(new[] { 120, 4, 5, 6, 10, 10 }, new[] { p.moneys, p.totalBallsGoal, p.totalBallsMissed, p.totalBallsDefended, p.upgradeControlLevel, p.upgradeSpinningLevel });
        // A new Player reads the saved money and the goal total from prefs.
        Assert.Equal(new[] { 120, 4 }, new[] { new Player().moneys, PlayerPrefs.GetInt("PlayerTotalGoals") });
        // Paying more than the balance fails and leaves the money untouched, while paying the
        // exact balance succeeds.
        Assert.False(p.Pay(121));
        Assert.Equal(120, p.moneys);
        Assert.True(p.Pay(120));
        Assert.Equal(0, p.moneys);
    }

    [Fact]
    public void SpinAndWindBendTheBall()
    {
        float Flight(Vector3 spin, Vector2 wind)
        {
            // Each flight restarts from the same seed and an empty scene, so the three shots
            // differ only in spin and wind.
            Play.Start();
            GameObject go = new GameObject("Ball");
            go.AddComponent<SphereCollider>();
            go.AddComponent<Rigidbody>();
            BallController ball = go.AddComponent<BallController>();
            ball.Fire(new ShotInfo(Vector3.zero, Vector3.forward, 1, spin, 10, wind));
            Play.Run("wait 1");
            Assert.True(ball.HasMovedForward());
            return go.transform.position.x;
        }
        float straight = Flight(Vector3.zero, new Vector2(0, 0));
        // With neither spin nor wind the ball stays on the centre line to three decimal places.
        Assert.Equal(0, straight, 3);
        // Spin of -20 about x bends the ball past 0.5 to the right, while a wind of -1 along x
        // pushes it left.
        Assert.True(Flight(new Vector3(-20, 0, 0), new Vector2(0, 0)) > 0.5f);
        Assert.True(Flight(Vector3.zero, new Vector2(-1, 0)) < -0.05f);
    }
}
