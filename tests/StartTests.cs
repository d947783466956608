/*
 * Two xUnit tests drive the game through Game and Shell: one runs startup in a fresh temporary
 * directory and checks the order of the captured texts and the final level; the other pauses and
 * resumes to check which phone notifications are scheduled and cleared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpShowsTheDataLoadingThenTheSceneLoadingThenTheLoginScreen()
    {
        System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9/");
        // Using a new temporary directory on each run keeps files from earlier runs out of the
        // result.
        List<string> seen = Game.Watch(Directory.CreateTempSubdirectory("game-").FullName);
        int data = seen.FindIndex(s => s.Contains("正在载入游戏数据...(2/4)"));
        int scene = seen.FindIndex(s => s.Contains("正在载入场景..."));
        // FindIndex returns -1 for a missing text, so this requires both texts, with the data text
        // first; on failure it prints the distinct texts that were seen.
        Assert.True(data >= 0 && scene > data, string.Join("\n", seen.Distinct()));
        Assert.Contains("进入游戏", Shell.Screens());
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void PauseSchedulesTheRemindersWithThePhoneAndResumeClearsThem()
    {
        using (Game game = new Game())
        {
            game.Do("pause");
            Assert.Equal(new[] { 2 }, Game.Phone.Notifications.Select(n => n.id));
            game.Do("resume");
            Assert.Empty(Game.Phone.Notifications);

            // With energy set to 20, pausing must now schedule notification 1 with a 300-second
            // delay.
            Player.energy = 20;
            game.Do("pause");
            AndroidNotification energy = Game.Phone.Notifications.Single(n => n.id == 1);
            Assert.Equal(300, energy.seconds);
            game.Do("resume");
            Assert.Empty(Game.Phone.Notifications);
        }
    }
}
