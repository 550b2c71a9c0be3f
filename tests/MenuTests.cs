using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuRollsInAfterTheSplash()
    {
        Play.Start();
        MMController menu = Play.Find<MMController>();
        Assert.False(menu.readyForInput);
        string shown = Play.Run("wait 5", "show");
        Assert.True(menu.readyForInput);
        Assert.True(Loading.gameStarted);
        Assert.Contains("FreeButton: Free", shown);
        Assert.DoesNotContain("Loading", shown);
    }
}
