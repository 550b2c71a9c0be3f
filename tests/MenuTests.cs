/*
 * Covers the main menu and the scenes it opens: splash and roll-in, switching button sets, side
 * screens, sound, the more-games and exit windows, and the five-tap ball effect. It also covers
 * the championship load button, the country pick for each mode and the duel message. Most tests
 * wait five seconds first, the time after which the first test finds the menu ready for input.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuRollsInAfterTheSplash()
    {
        Play.Start();
        MMController menu = Play.Find<MMController>();
        // The menu refuses input at launch and still at 2 seconds, and it is ready by 5, when the
        // launch has been counted once.
        Assert.False(menu.readyForInput);
        Play.Run("wait 2");
        Assert.False(menu.readyForInput);
        string shown = Play.Run("wait 3", "show");
        Assert.True(menu.readyForInput);
        Assert.Equal(1, PlayerPrefs.GetInt("LaunchCount"));
        Assert.Contains("FreeButton: Free", shown);
        Assert.DoesNotContain("Loading", shown);
    }

    [Fact]
    public void ButtonSetsSwitchWithTheTitle()
    {
        Play.Start();
        MMController menu = Play.Find<MMController>();
        Play.Run("wait 5", "click ChampButton", "wait 4");
        // Switching sets swaps the title: Championship, then Free Mode, then empty on returning to
        // the main set.
        Assert.Same(menu.champMode, menu.currentMenu);
        Assert.Equal("Championship", menu.title.text);
        string shown = Play.Run("click ChampBackButton", "wait 4", "click FreeButton", "wait 4", "show");
        Assert.Equal("Free Mode", menu.title.text);
        Assert.Contains("PenaltyButton: Penalty", shown);
        // The free set replaces the main buttons rather than showing beside them.
        Assert.DoesNotContain("FreeButton: Free", shown);
        Play.Run("click FreeBackButton", "wait 4");
        Assert.Equal("", menu.title.text);
        Assert.Same(menu.main, menu.currentMenu);
    }

    [Fact]
    public void SideScreensOpenAndComeBack()
    {
        Play.Start();
        Play.Run("wait 5", "click ShopButton", "wait 2");
        Assert.Equal("ShopScene", Application.loadedLevelName);
        // Escape returns from the shop to the main menu.
        Play.Run("key Escape", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Later visits skip the splash: the menu rolls in at once.
        Play.Run("wait 3.5");
        Assert.True(Play.Find<MMController>().readyForInput);
        // The cash shop reports both entering and leaving to ads.
        Assert.Contains("ads: EnteredShop", Play.Run("click PremiumButton", "wait 2"));
        Assert.Equal("CashShopScene", Application.loadedLevelName);
        Assert.Contains("ads: LeftShop", Play.Run("click BackButton", "wait 2"));
        Play.Run("wait 3.5", "click AboutButton", "wait 2");
        Assert.Equal("AboutScene", Application.loadedLevelName);
        Play.Run("click BackButton", "wait 5.5", "click HelpButton", "wait 2");
        Assert.Equal("HelpScene", Application.loadedLevelName);
    }

    [Fact]
    public void SoundMoreGamesAndExitWindows()
    {
        Play.Start();
        MMController menu = Play.Find<MMController>();
        Play.Run("wait 5", "click SoundOffButton", "wait 0.1");
        // Sound off deactivates the Audio object, and sound on brings it back.
        Assert.False(menu.Audio.activeSelf);
        Play.Run("click SoundOnButton", "click MoreGamesButton", "wait 0.1");
        Assert.True(menu.Audio.activeSelf);
        Assert.True(menu.MoreGamesWindows.activeSelf);
        Play.Run("click CloseMoreGamesButton", "click ExitButton", "wait 0.1");
        Assert.False(menu.MoreGamesWindows.activeSelf);
        // The exit window first shows the ads loading text, then the exit question 1.5 seconds
        // later.
        Assert.Equal("Loading Ads . . .", menu.loadingAds.GetComponent<TextMesh>().text);
        Play.Run("wait 1.5");
        Assert.Equal("Do you \n want to exit?", menu.loadingAds.GetComponent<TextMesh>().text);
        Play.Run("click ExitNoButton", "wait 0.1");
        Assert.False(menu.ExitWindow.activeSelf);
        Play.Run("click ExitButton", "wait 0.1", "click ExitYesButton", "wait 0.1");
        // Confirming exit sets the engine's quit flag, and Escape on a freshly started menu is
        // expected to quit too.
        Assert.True(Engine.quit);
        Play.Start();
        Play.Run("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FiveBallTapsFlashTheCircle()
    {
        Play.Start();
        MMController menu = Play.Find<MMController>();
        Play.Run("wait 5");
        // Taps come 1.2 seconds apart; after the fifth the particles are on and the circle is
        // tinted, and three seconds later both are reset.
        for (int i = 0; i < 5; i++) Play.Run("click Ball", "wait 1.2");
        Assert.True(menu.particle.activeSelf);
        Assert.NotEqual(Color.white, menu.circle.renderer.material.color);
        Play.Run("wait 3");
        Assert.False(menu.particle.activeSelf);
        Assert.Equal(Color.white, menu.circle.renderer.material.color);
    }

    [Fact]
    public void LoadButtonWorksOnlyWithASavedChampionship()
    {
        Play.Start();
        GameObject load = Play.Named("LoadChampButton");
        // Without a saved championship the load button takes no clicks and its second renderer is
        // hidden.
        Assert.False(load.collider.enabled);
        Assert.False(load.transform.GetComponentsInChildren<Renderer>()[1].enabled);
        // Saving a new championship and reloading the menu makes the button usable.
        Global.StartNewChampionship().Save();
        Play.Load("MainMenu");
        Play.Run("wait 5", "click ChampButton", "wait 4", "click LoadChampButton", "wait 2");
        Assert.Equal("ChampionshipScene", Application.loadedLevelName);
    }

    [Fact]
    public void CountryPickStartsTheChosenMode()
    {
        Play.Start();
        // PreviousButton from the start shows Republic of Ireland, and two Nexts then pass back
        // over the start to nations[1].
        string shown = Play.Run("wait 5", "click FreeButton", "wait 4", "click PenaltyButton", "wait 2", "click PreviousButton", "show");
        Assert.Contains("NationName: Republic of Ireland", shown);
        Play.Run("click NextButton", "click NextButton", "click ConfirmButton", "wait 2");
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Same(Global.nations[1], Global.matchInfo.player);
        // The opponent is a different nation, and the pick is stored as PlayerNation 1.
        Assert.NotSame(Global.matchInfo.player, Global.matchInfo.opponent);
        Assert.Equal(MatchInfo.MatchType.Penalty, Global.matchInfo.matchType);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerNation"));

        // In the FreeFree state the same confirm starts a free kick.
        Global.gameState = Global.GameState.FreeFree;
        Play.Load("CountryPickScene");
        Play.Run("click ConfirmButton", "wait 2");
        Assert.Equal(MatchInfo.MatchType.FreeKick, Global.matchInfo.matchType);

        Global.gameState = Global.GameState.ChampNew;
        Play.Load("CountryPickScene");
        // The picker resumes from the stored nation 1, so one Next gives nations[2], which becomes
        // the first group member.
        Play.Run("click NextButton", "click ConfirmButton", "wait 2");
        Assert.Equal("ChampionshipScene", Application.loadedLevelName);
        Assert.Same(Global.nations[2], Global.championship.groupMembers[0]);

        Play.Load("CountryPickScene");
        // Escape leaves the picker for the main menu.
        Play.Run("key Escape", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void DuelMessageStartsAPenaltyMatchOnce()
    {
        Play.Start();
        // The StartDuel message with argument 1 starts a penalty match between two different
        // nations.
        Play.Run("wait 1", "send PlayerDuelCallback StartDuel 1", "wait 2");
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal(MatchInfo.MatchType.Penalty, Global.matchInfo.matchType);
        Assert.NotSame(Global.matchInfo.player, Global.matchInfo.opponent);
        Play.Load("MainMenu");
        // Reloading the menu must not add a second PlayerDuelCallback: exactly one is found in the
        // scene.
        Assert.Single(Object.FindSceneObjectsOfType(typeof(PlayerDuelCallback)));
    }
}
