using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void BootLoadsTheLobbyScene()
    {
        Play.Start();
        Assert.Equal("setting", Application.loadedLevelName);
        Assert.True(Play.Printed("[scene] setting"));
    }
}
