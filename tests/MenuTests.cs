using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BootShowsLoadingStepsThenReachesMainMenu()
    {
        Game.Start();
        var text = Game.Find<Text>("LoadText");
        Assert.Equal("Loading", text.text);
        Game.Frames(1.1f);
        Assert.Equal("Loading.", text.text);
        Game.Frames(2f);
        Assert.Equal("Loading...", text.text);
        Assert.Contains("Facebook", Game.Log);
        Game.Frames(1f);
        Assert.Equal("Second", EnginePlayer.SceneName);
        Game.Frames(1.6f);
        Assert.Equal("MainMenu", EnginePlayer.SceneName);
    }
}
