/*
 * Runs the championship flow through the Play and Match helpers: starting from the menu, a
 * championship penalty match with the opponent's turn, tie and last ball, the knockout ladder, the
 * finished and eliminated screens, and saving and reloading. Play.Run takes scripted commands and
 * returns the shown text that the assertions search. The assertions then read shared static state
 * in Global and PlayerPrefs. The Screen helper prepares a championship in a chosen phase and loads
 * its scene directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChampionshipTests
{
    /// <summary>
    /// Starts fresh, marks a championship as saved and gives the player 500 coins, then forces
    /// phase and elimination on a new championship before the scene loads. The saved mark lets
    /// callers check that the scene withdraws it, and the 500 lets them check the reward added on
    /// top.
    /// </summary>
    static ChampionshipInfo Screen(ChampionshipInfo.ChampionshipPhase phase, bool eliminated)
    {
        Play.Start();
        PlayerPrefs.SetInt("IsChampSaved", 1);
        Global.player.moneys = 500;
        ChampionshipInfo c = Global.StartNewChampionship();
        c.phase = phase;
        c.eliminated = eliminated;
        Global.gameState = Global.GameState.Normal;
        Play.Load("ChampionshipScene");
        return c;
    }

    [Fact]
    public void NewChampionshipShowsTheGroupThenStartsTheMatch()
    {
        Play.Start();
        // The first wait of five seconds matches the time after which MenuTests finds the main
        // menu ready for input.
        string shown = Play.Run("wait 5", "click ChampButton", "wait 4", "click NewChampButton", "wait 2", "click NextButton", "click ConfirmButton", "wait 4", "show");
        ChampionshipInfo c = Global.championship;
        Assert.Contains("GroupName: Group " + c.groupName, shown);
        foreach (Nationality n in c.groupMembers) Assert.Contains("Name: " + n.name.Replace("\n", " "), shown);
        Assert.Contains("GroupPoints4: 0", shown);
        // A single NextButton from the picker's start makes nations[1] the player's nation, which
        // is expected first in the group.
        Assert.Same(Global.nations[1], c.groupMembers[0]);
        shown = Play.Run("click ContinueButton", "wait 1.5", "show");
        Assert.Contains("MatchOpponentName: " + c.currentOpponent.name.Replace("\n", " "), shown);
        Play.Run("click ContinueButton", "wait 2");
        Assert.Equal("GameScene", Application.loadedLevelName);
        // By the time the match begins, the championship is marked saved, and its first match is
        // played at tier 1.
        Assert.Equal(1, PlayerPrefs.GetInt("IsChampSaved"));
        Assert.Same(c.currentOpponent, Global.matchInfo.opponent);
        Assert.Equal(1, Global.matchInfo.tier);
    }

    [Fact]
    public void OpponentTakesItsTurnAfterEachShot()
    {
        GameController gc = Match.Start(MatchInfo.MatchType.Penalty, 1, true);
        // The shot at (0, 30) is a miss in the GameTests theory, so only the opponent's shot is
        // open, and the splash text is checked against whichever outcome it had.
        Match.Shoot(0, 30);
        string shown = Play.Run("wait 3.5", "show");
        Assert.Contains("OpponentTurnText: OPPONENT'S TURN", shown);
        Assert.Contains("OpponentShotResult: " + (Global.matchInfo.opponentGoals == 1 ? "SCORED!" : "MISSED!"), shown);
        Assert.Equal("" + Global.matchInfo.opponentGoals, gc.scores[1].text);
        // The next ball number appears after the opponent's turn, and the turn banner is gone by
        // then.
        Assert.Contains("BallNumber: BALL 2", Play.Run("wait 4.5", "show"));
        Assert.DoesNotContain("OPPONENT'S TURN", Play.Run("show"));
    }

    [Fact]
    public void TieAtTheLimitAddsFiveBalls()
    {
        Match.Start(MatchInfo.MatchType.Penalty, 2, true);
        // Four earlier misses make this missed shot the fifth ball, and the label expects a tie
        // that stretches the match to ten balls instead of ending it.
        Global.matchInfo.ballsMissed = 4;
        Match.Shoot(0, 30);
        Assert.Contains("TieLabel: TIE! 10 balls", Play.Run("wait 6.2", "show"));
        Assert.False(Global.matchInfo.matchEnded);
    }

    [Fact]
    public void LastBallEndsTheMatchAndContinueAdvances()
    {
        Match.Start(MatchInfo.MatchType.Penalty, 1, true);
        // This is the same fifth missed ball, but here the match is expected to end 0 : 1 as a
        // loss.
        Global.matchInfo.ballsMissed = 4;
        Match.Shoot(0, 30);
        string shown = Play.Run("wait 6.5", "show");
        MatchInfo m = Global.matchInfo;
        Assert.True(m.matchEnded);
        Assert.Contains("Result: YOU LOST!", shown);
        Assert.Contains("FinalScore: 0 : 1", shown);
        Assert.Contains("Coins: +" + m.rewardedMoneys + " coins", shown);
        // The coins won must already be written to PlayerPrefs by the time the result shows.
        Assert.Equal(Global.player.moneys, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Contains("Finished_match", Play.output.ToString());
        Play.Run("click ContinueButton", "wait 2");
        Assert.Equal("ChampionshipScene", Application.loadedLevelName);
        Assert.Equal(2, Global.championship.currentRound);
        // After the loss the player's group score stays 0, while the round's points across the
        // whole group are expected to total six.
        Assert.Equal(new[] { 0, 6 }, new[] { Global.championship.groupScores[0], Global.championship.groupScores.Sum() });
    }

    [Fact]
    public void KnockoutShowsTheLadderWithThePlayersSlot()
    {
        Play.Start();
        ChampionshipInfo c = Global.StartNewChampionship();
        // Three advances move a new championship from the group stage to the quarter-finals.
        for (int i = 0; i < 3; i++) c.AdvancePhase(1, 0);
        Global.gameState = Global.GameState.Normal;
        Play.Load("ChampionshipScene");
        string shown = Play.Run("wait 2", "click ContinueButton", "wait 1.5", "show");
        Assert.Contains("LadderPhase: Quarter-finals!", shown);
        foreach (Nationality n in c.quarter) Assert.Contains("Name: " + n.name.Replace("\n", " "), shown);
        ChampScreenController screen = Play.Find<ChampScreenController>();
        // The player's marker must sit on the quarter-final node at the player's ladder position,
        // and the semi-final nodes stay hidden.
        Assert.Equal(screen.qNodes[c.playerLadderPos].transform.position, screen.playerNationIndicator.transform.position);
        Assert.False(screen.sNodes[0].renderer.enabled);
    }

    [Fact]
    public void ChampionGetsTheSummaryAndTheCoins()
    {
        ChampionshipInfo c = Screen(ChampionshipInfo.ChampionshipPhase.Finished, false);
        Assert.Contains("Stage: Summary", Play.Run("show"));
        // 500 starting coins plus a 10000 champion's reward give 10500, saved as soon as the scene
        // opens. The finished championship can no longer be loaded.
        Assert.Equal(10500, Global.player.moneys);
        Assert.Equal(10500, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.False(Global.CanLoadChampionship());
        Assert.Contains("WinnerText: CHAMPION!", Play.Run("wait 5.5", "show"));
        // The winner sphere is expected to carry the player's flag, whose texture name is its path
        // under Textures/Flags.
        Assert.Equal("Textures/Flags/" + c.playerNation.flagTextureName, Play.Named("WinnerSphere").renderer.material.mainTexture.name);
    }

    [Fact]
    public void EliminatedPlayerCanOnlyLeave()
    {
        Screen(ChampionshipInfo.ChampionshipPhase.Semi, true);
        string shown = Play.Run("wait 1", "show");
        Assert.Contains("EliminatedText: You are out of the championship", shown);
        // An eliminated player is offered no ContinueButton.
        Assert.DoesNotContain("ContinueButton", shown);
        Play.Run("click EliminatedBackButton", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Leaving after elimination also withdraws the saved championship.
        Assert.False(Global.CanLoadChampionship());
    }

    [Fact]
    public void SaveExitAndLoadFromTheMenu()
    {
        Play.Start();
        Global.gameState = Global.GameState.ChampNew;
        Play.Load("ChampionshipScene");
        ChampionshipInfo saved = Global.championship;
        // Escape toggles the save-and-exit option: the first press shows it and the second hides
        // it.
        Play.Run("key Escape");
        Assert.Contains("SaveAndExitButton: Save and exit", Play.Run("show"));
        Play.Run("key Escape");
        Assert.DoesNotContain("SaveAndExitButton", Play.Run("show"));
        Play.Run("click BackButton", "click SaveAndExitButton", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Play.Run("wait 5", "click ChampButton", "wait 4", "click LoadChampButton", "wait 2");
        ChampionshipInfo loaded = Global.championship;
        Assert.Equal("ChampionshipScene", Application.loadedLevelName);
        // Loading builds a new championship object, yet the group members compare equal and the
        // opponent is the same instance. So loading resolves nations to the shared objects rather
        // than copying them.
        Assert.NotSame(saved, loaded);
        Assert.Equal(saved.groupMembers, loaded.groupMembers);
        Assert.Same(saved.currentOpponent, loaded.currentOpponent);
        // Exiting through the back menu without saving clears the saved championship.
        Play.Run("wait 1", "click BackButton", "click ExitButton", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(Global.CanLoadChampionship());
        // With empty standard input, Program.Main runs, and the prefs file on disk must then hold
        // IsChampSaved as a tab-separated 0.
        Console.SetIn(new StringReader(""));
        Program.Main();
        Assert.Contains("IsChampSaved\t0", File.ReadAllLines(PlayerPrefs.file));
    }
}
