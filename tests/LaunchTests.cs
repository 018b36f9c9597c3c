/*
 * Launching with fresh prefs ends in scene 1 with the start object, a signed-in local user, zero
 * coins and top score, and no logged errors.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchSignsInAndOpensTheLobby()
    {
        Play.Launch();
        Assert.Equal(1, Host.scene);
        Assert.NotNull(GameObject.FindGameObjectWithTag("StartGame"));
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("0", Play.Text("Money"));
        Assert.Equal("Top: 0", Play.Text("TopScoreLabel"));
        Assert.Equal("Play", Play.Text("Play"));
        Assert.Empty(Host.Errors);
    }
}
