using System.Collections.Generic;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpLoadsTheDataThenShowsTheLoginScreen()
    {
        Engine.Reset();
        using (Game game = new Game())
        {
            Assert.Contains("[LoginUI]", game.Screen);
            Assert.Contains("进入游戏", game.Screen);
        }
    }
}
