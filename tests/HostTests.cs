using System.Collections.Generic;
using Xunit;

/// <summary>The host's lobby run through the frame loop and driven by its own actions.</summary>
public class HostTests : EngineTest
{
    [Fact]
    public void PlayGameShowsTheNewPlayer()
    {
        StartLobby();

        List<string> texts = UnityEngine.HostLoop.Errors.Count == 0 ? Commands.Show() : null;
        Assert.Contains("Name: Player", texts);
        Assert.Contains("Level: Lv.1", texts);
        Assert.Contains("Coins: 0", texts);
        Assert.Contains("Gems: 0", texts);
    }
}
