/*
 * Drives whole runs of the game through the test shell and checks the player's stored values, the
 * runner and the printed screens at each stage. Props and Run bring a fresh game for a named
 * device to the prop screen or into a running level, and can seed the player's possessions before
 * the menus are pressed. Most tests then move game time forward with Until, Lasts and Ends, which
 * poll a condition between 0.1 s waits. Many steps wait for the runner's X to pass a point from
 * the track layout below before checking pumpkins, energy or effects. Two MonoBehaviour probes
 * record, frame by frame, values that a single wait would miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

/// <summary>The run (issue 8), played through the shell: start, running, pick-ups, obstacles, props, pause, tutorial, death, result.</summary>
public class RunTests
{
    /// <summary>A player who has done the tutorials, on the run-props screen; before() sets up what he owns.</summary>
    static Game Props(string device, bool tutorial = false, Action before = null)
    {
        Game game = new Game(device).ToMainScreen();
        // The flags are set after the main screen is reached and before the level is entered.
        // isNew 8 is the value the tutorial test reaches after its four swipe steps (2, 4, 6, 8),
        // so the run starts with the tutorial already done.
        if (!tutorial)
        {
            Player.isNew = 8;
            Player.New_fightUI = 2;
        }
        // before runs after the flags and before the first press, so anything it seeds is already
        // held when the menus and the run read it.
        if (before != null)
            before();
        game.Do("press MainUI.main_inGamebt_click");
        game.Do("press CheckpointUI.checkpoint_inGamebt_click");
        return game;
    }

    static Game Run(string device, Action before = null)
    {
        // Run always skips the tutorial. The tutorial test calls Props with tutorial true and
        // presses start itself.
        Game game = Props(device, false, before);
        game.Do("press fightPropUI.prop_inGamebt_click");
        return game;
    }

    // The track (1_sencecofig): the start patch has pumpkins in the centre lane from x 400; Patch_A (x 1200) boxes in
    // the left lane at 1500 and 1600, a magnet at 1800, a wall on the left 1900-2100, an apple at 2100, a box in the
    // centre at 2300; Patch_B (2400) health 2500, jump pad 2700, quick slide 3100, double score 3500 (a truck comes
    // down the right lane); Patch_Pit (3600) pumpkins every 100, a transform at 4250, the pit in the right lane at 4200.
    static GameDataManager Data { get { return GameDataManager.instance; } }
    static ControllerScriptCS Runner { get { return ControllerScriptCS.intance; } }
    /// <summary>
    /// X is the runner's distance along the track, in the same units as the positions in the layout
    /// comment above.
    /// </summary>
    static float X { get { return Runner.transform.position.x; } }

    /// <summary>Waits in short steps until the condition holds (at most max seconds of game time).</summary>
    static void Until(Game game, Func<bool> condition, float max = 30)
    {
        // The condition is checked before each wait, so one that already holds costs no game time.
        // t goes up 0.1 per wait, so max allows roughly max/0.1 waits before the assert fails and
        // prints the current screen.
        for (float t = 0; !condition(); t += 0.1f)
        {
            Assert.True(t < max, "timed out: " + game.Screen);
            game.Do("wait 0.1");
        }
    }

    [Fact]
    public void StartTakesEnergyLoadsTheSceneDataAndTheRunnerSetsOff()
    {
        using (Game game = Props("run-start"))
        {
            int energy = Player.energy;
            // Calling the handler directly and stepping one frame at a time lets every screen
            // shown during loading be recorded.
            game.Find<fightPropUI>().prop_inGamebt_click();
            List<string> seen = new List<string>();
            // The loop stops once GameUI is shown and LoadingUI is gone, or after 1000 frames,
            // whichever comes first.
            for (int i = 0; i < 1000 && !(Shell.Screens().Contains("[GameUI]") && !Shell.Screens().Contains("[LoadingUI]")); i++)
            {
                Engine.Step();
                seen.Add(Shell.Screens());
            }
            // A start costs 5 energy, which is why the refusal test sets 4, one short.
            Assert.Equal(energy - 5, Player.energy);
            int data = seen.FindIndex(s => s.Contains("正在载入游戏场景数据...(1/"));
            int scene = seen.FindIndex(s => s.Contains("正在载入场景..."));
            // The scene-data message must appear, and the scene message must appear at a later
            // frame. On failure, each distinct screen is printed.
            Assert.True(data >= 0 && scene > data, string.Join("\n", seen.Distinct()));
            Assert.Equal("LightMap", Application.loadedLevelName);
            Assert.Equal(AnimLayer.Base, Runner.aLayer);
            float x = X;
            game.Do("wait 1");
            // More than 100 units in one second, at the starting speed of 140 seen in other tests.
            Assert.True(X > x + 100, "runs along the track");
            Assert.True(Data.CurrentLevelDistance > 0);
        }
    }

    [Fact]
    public void StartIsRefusedWithTooLittleEnergy()
    {
        using (Game game = Props("run-tired"))
        {
            // With one energy below the cost, the start is refused: the prop screen stays up and
            // nothing is taken.
            Player.energy = 4;
            game.Do("press fightPropUI.prop_inGamebt_click");
            Assert.Contains("活力值不足!", game.Screen);
            Assert.Contains("[fightPropUI]", game.Screen);
            Assert.Equal(4, Player.energy);
        }
    }

    [Fact]
    public void AnOwnedCannonFiresTheRunnerOff()
    {
        using (Game game = Props("run-cannon"))
        {
            // After the press, one 130001 is held. Starting the run uses it, so the count drops to
            // 0 and the runner starts in the Dapao layer.
            game.Do("press PropItem.OnBtnClick");
            Assert.Equal(1, Player.getPropNumFromID(130001));
            game.Do("press fightPropUI.prop_inGamebt_click");
            Assert.Equal(AnimLayer.Dapao, Runner.aLayer);
            Assert.Equal(0, Player.getPropNumFromID(130001));
            game.Do("wait 1");
            Assert.True(Runner.transform.position.y > 100, "flies at cannon height");
            // Speed is 300 in flight. It returns to the base 140 once the layer is Base again,
            // which must happen within 5 s.
            Assert.Equal(300, Data.fCurrentWalkSpeed);
            Until(game, () => Runner.aLayer == AnimLayer.Base, 5);
            Assert.Equal(140, Data.fCurrentWalkSpeed);
            Assert.True(Data.getProtectState, "lands shielded");
        }
    }

    /// <summary>Keeps the strongest camera shake seen in a frame (it dies out within a second).</summary>
    class ShakeProbe : MonoBehaviour
    {
        public float most;
        void Update()
        {
            CameraControllerCS cam = GetComponent<CameraControllerCS>();
            // Reads the camera controller's private shakeImpulse by reflection each frame and
            // keeps the largest value. The probe must sit on the object that carries
            // CameraControllerCS.
            most = Math.Max(most, (float)typeof(CameraControllerCS).GetField("shakeImpulse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cam));
        }
    }

    static Animator Anim { get { return Runner.GetComponentInChildren<Animator>(); } }

    [Fact]
    public void SwipesChangeLaneJumpDuckAndDiveWhileDistanceScoreAndSpeedGrow()
    {
        // A best distance of 10 means that passing 10 m already shows the new-record message.
        using (Game game = Run("run-swipes", () => Player.singleDistance = 10))
        {
            Data.speedUpUnitDistance = 20; // the scene's tuning (500 m), shortened
            Assert.Equal(140, Data.fCurrentWalkSpeed);
            Until(game, () => Data.CurrentLevelDistance > 10);
            game.Do("wait 1");
            Assert.Contains("打破最高纪录!", game.Screen);
            ShakeProbe shake = GameObject.Find("Main Camera").AddComponent<ShakeProbe>();
            game.Do("swipe left");
            // Lane -1 is the left lane, at z 17. The lanes mirror around z 0, so the right lane is
            // at -17.
            Assert.Equal(-1, Runner.getCurrentLane());
            Assert.Equal(17, Runner.transform.position.z, 1);
            Assert.Equal(0, shake.most);
            game.Do("swipe left");
            Assert.Equal(-1, Runner.getCurrentLane());
            // A second left swipe at the edge leaves the lane unchanged but shakes the camera with
            // impulse 1. The first swipe gave 0.
            Assert.Equal(1, shake.most);
            game.Do("swipe right");
            // Two right swipes from lane -1 go through 0 to 1.
            game.Do("swipe right");
            Assert.Equal(1, Runner.getCurrentLane());
            Assert.Equal(-17, Runner.transform.position.z, 1);

            game.Do("swipe up");
            Assert.True(Runner.isInAir() && Runner.transform.position.y > 10, "jumps");
            game.Do("wait 1");
            Assert.False(Runner.isInAir());
            game.Do("swipe down");
            Assert.True(Anim.GetBool("DuckAnim"), "ducks");
            game.Do("wait 1");
            Assert.False(Anim.GetBool("DuckAnim"));
            // A down swipe while in the air ends the jump straight away in a duck.
            game.Do("swipe up");
            game.Do("swipe down");
            Assert.False(Runner.isInAir());
            Assert.True(Anim.GetBool("DuckAnim"), "dives into a duck");

            Assert.DoesNotContain("打破最高纪录!", game.Screen);
            // The GameUI line shows three prop counts, then the score and the distance.
            Assert.Contains("[GameUI] | X0 | X0 | X0 | " + Data.CurrentLevelScore + " | " + Data.CurrentLevelDistance + " | ", game.Screen);
            // With a step every 20 m instead of 500, the speed has risen above 150 from its start
            // of 140.
            Assert.True(Data.fCurrentWalkSpeed > 150, "rises a step each 20 m: " + Data.fCurrentWalkSpeed);
        }
    }

    /// <summary>Waits for an effect to start, then for it to end; returns how long it lasted.</summary>
    static float Lasts(Game game, Func<bool> on, float max = 30)
    {
        // Time.time is game time. Start and end are taken at the first poll that sees each change,
        // so the result is accurate to about 0.1 s.
        Until(game, on, max);
        float start = Time.time;
        Until(game, () => !on(), max);
        return Time.time - start;
    }

    /// <summary>Waits until every effect is over; returns when each ended.</summary>
    static float[] Ends(Game game, params Func<bool>[] effects)
    {
        // A 0 in ends means not yet ended. If no effect is on at the start, the loop never runs
        // and every entry stays 0.
        float[] ends = new float[effects.Length];
        for (float t = 0; effects.Any(e => e()); t += 0.1f)
        {
            Assert.True(t < 30, "timed out: " + game.Screen);
            game.Do("wait 0.1");
            for (int i = 0; i < effects.Length; i++)
                if (ends[i] == 0 && !effects[i]())
                    ends[i] = Time.time;
        }
        return ends;
    }

    [Fact]
    public void PickUpsAddPumpkinsAndScoreAndEachPowerUpRunsItsTime()
    {
        // One 183001 prop is seeded here. It is tried, and refused, during the transform.
        using (Game game = Run("run-pickups", () => DataManager.instance.AddProp(183001, 1)))
        {
            Until(game, () => X > 1160);
            // The start patch's pumpkins give 16 by x 1160, before Patch_A. The score is 10 per
            // pumpkin plus the distance: 16 × 10 = 160.
            Assert.Equal(16, Data.CurrentLevelPumpkin);
            Assert.Equal(160 + Data.CurrentLevelDistance, Data.CurrentLevelScore);
            // 16 pumpkins, followed by the full energy of 50.
            Assert.Contains(" | 16 | 50", game.Screen);

            Until(game, () => Data.getPropState(PowerUps.Magnetism));
            Until(game, () => game.Screen.Contains("磁铁"), 1);
            Assert.True(Data.magnetism.activeSelf);
            float magnet = Time.time;
            Until(game, () => X > 2150);
            Assert.Equal(21, Data.CurrentLevelPumpkin);
            // Energy must first drop to 40 and then return to 50, in that order. The centre box at
            // 2300 comes before the health pick-up at 2500.
            Until(game, () => Data.getCurrentEnergy() == 40);
            Until(game, () => Data.getCurrentEnergy() == 50);
            Until(game, () => game.Screen.Contains("+10"), 1);

            // The jump pad at 2700 keeps BInPropJump on for over 2 s. The quick slide at 3100
            // lasts under a second and leaves the speed at 140.
            Assert.True(Lasts(game, () => Runner.BInPropJump) > 2, "a jump pad throws the runner high");
            Assert.True(Lasts(game, () => Data.getPropState(PowerUps.QuickSlide)) < 1);
            Assert.Equal(140, Data.fCurrentWalkSpeed);
            Until(game, () => !Data.getPropState(PowerUps.Magnetism));
            // The magnet lasts 10 s from its start, compared to whole seconds.
            Assert.Equal(10, Time.time - magnet, 0);
            Assert.False(Data.magnetism.activeSelf);

            Until(game, () => Data.getPropState(PowerUps.DoubleScore));
            float doubled = Time.time;
            int pumpkins = Data.CurrentLevelPumpkin;
            Until(game, () => X > 4210);
            Assert.Equal(pumpkins + 12, Data.CurrentLevelPumpkin);
            Until(game, () => Runner.aLayer == AnimLayer.Dayang);
            float transformed = Time.time;
            // While the runner is in the Dayang layer, the player model is hidden.
            Assert.False(Data.player.activeSelf);
            // the other power-ups wait out the transform: a magnet prop is refused and kept
            game.Do("click item(Clone)");
            Assert.False(Data.getPropState(PowerUps.Magnetism));
            Assert.Equal(1, Player.getPropNumFromID(183001));
            float[] ends = Ends(game, () => Data.getPropState(PowerUps.DoubleScore), () => Runner.aLayer == AnimLayer.Dayang);
            // Double score runs 10 s and the transform 8 s, both rounded to whole seconds.
            Assert.Equal(10, ends[0] - doubled, 0);
            Assert.Equal(8, ends[1] - transformed, 0);
            Assert.True(Data.getProtectState, "shielded after the transform");
            Assert.True(Data.player.activeSelf);
        }
    }

    /// <summary>
    /// Alpha of the player's material colour. It drops below 1 while the runner blinks after a hit.
    /// </summary>
    static float Alpha { get { return Data.player.GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").a; } }

    [Fact]
    public void ObstaclesHurtAndBlinkWallsSendBackShieldsSmashAndAPitEndsTheRun()
    {
        using (Game game = Run("run-obstacles"))
        {
            Until(game, () => X > 1000);
            // Moving into the left lane before Patch_A lines the runner up with the boxes at 1500
            // and 1600.
            game.Do("swipe left");
            Until(game, () => Data.getCurrentEnergy() < 50);
            // The first box costs 10 energy and starts a blinking shield.
            Assert.Equal(40, Data.getCurrentEnergy());
            Until(game, () => game.Screen.Contains("-10"), 1);
            Until(game, () => Alpha < 1, 1);
            Assert.True(Data.getProtectState);
            Until(game, () => X > 1650);
            // The second box at 1600 falls inside the shield, so energy stays at 40.
            Assert.Equal(40, Data.getCurrentEnergy());
            // The shield ends within 2 s, and the alpha is back at 1 by then.
            Until(game, () => !Data.getProtectState, 2);
            Assert.Equal(1, Alpha);
            Assert.DoesNotContain("-10", game.Screen);

            ShakeProbe shake = GameObject.Find("Main Camera").AddComponent<ShakeProbe>();
            Until(game, () => Runner.getCurrentLane() == 0);
            // The left-lane wall sends the runner back to lane 0 between 1890 and 1990 and shakes
            // the camera with impulse 4.
            Assert.InRange(X, 1890, 1990);
            Assert.Equal(4, shake.most);
            Until(game, () => Data.getCurrentEnergy() < 40);
            Assert.Equal(30, Data.getCurrentEnergy());

            Until(game, () => X > 3450);
            // The swipe moves the runner into the right lane, where the pit lies at 4200.
            game.Do("swipe right");
            Until(game, () => Runner.IsInPit);
            // Falling into the pit empties the energy at once. Two seconds later the result screen
            // shows, with no relive screen.
            Assert.Equal(0, Data.getCurrentEnergy());
            game.Do("wait 2");
            Assert.Contains("[ResultUI]", game.Screen);
            Assert.DoesNotContain("[ReliveUI]", game.Screen);
        }
    }

    [Fact]
    public void InRunPropButtonsUseOwnedPropsAndTheKartRidesThenCoolsDown()
    {
        using (Game game = Run("run-props", () =>
        {
            // The seeds are 183001 once, 185001 twice and 186001 twice; 101001 is seeded and
            // equipped, so the kart button zbTran is available.
            foreach (int id in new[] { 183001, 185001, 185001, 186001, 186001, 101001 })
                DataManager.instance.AddProp(id, 1);
            Player.equipment = 101001;
        }))
        {
            // The three counts match the seeds, in button order: item(Clone), #1, #2.
            Assert.Contains("[GameUI] | X1 | X2 | X2 | ", game.Screen);
            game.Do("click item(Clone)");
            Assert.True(Data.getPropState(PowerUps.Magnetism));
            game.Do("click item(Clone)#1");
            Assert.True(Data.getPropState(PowerUps.DoubleScore));
            game.Do("click item(Clone)#2");
            Assert.True(Data.getPropState(PowerUps.SpeedUp));
            // The speed-up raises the speed from 140 to 300.
            Assert.Equal(300, Data.fCurrentWalkSpeed);
            // used again a second later, each runs its full time from then, the speed-up shielded throughout
            game.Do("wait 1");
            float doubled = Time.time;
            game.Do("click item(Clone)#1");
            float used = Time.time;
            game.Do("click item(Clone)#2");
            // After the second uses, all three counts are 0.
            Assert.Contains("[GameUI] | X0 | X0 | X0 | ", game.Screen);
            Assert.Equal(0, Player.getPropNumFromID(186001));
            game.Do("wait 4");
            // past the box in the centre lane at 2300, unhurt
            Assert.True(X > 2300 && Data.getPropState(PowerUps.SpeedUp) && Data.getProtectState);
            Assert.Equal(50, Data.getCurrentEnergy());
            float[] ends = Ends(game, () => Data.getPropState(PowerUps.SpeedUp), () => Data.getPropState(PowerUps.DoubleScore));
            // Each effect ends a full duration after its second use: 5 s for the speed-up and 10 s
            // for double score.
            Assert.Equal(5, ends[0] - used, 0);
            Assert.Equal(10, ends[1] - doubled, 0);
            Assert.Equal(140, Data.fCurrentWalkSpeed);
            // A button with no props left does nothing.
            game.Do("click item(Clone)#2");
            Assert.False(Data.getPropState(PowerUps.SpeedUp));

            // The kart is tried only after the shield is gone, so the energy check at 2350 shows
            // the kart's own effect.
            Until(game, () => !Data.getProtectState);
            game.Do("click zbTran");
            Assert.Equal(AnimLayer.Kart, Runner.aLayer);
            Until(game, () => game.Screen.Contains("卡丁车"), 1);
            Until(game, () => X > 2350);
            Assert.Equal(50, Data.getCurrentEnergy());
            Until(game, () => Runner.aLayer == AnimLayer.Base);
            // Once the kart ride ends, the button takes no taps while it cools down.
            Assert.Contains("no taps", game.Do("click zbTran"));
            // the cool-down goes on through the transform at 4250
            Until(game, () => Runner.aLayer == AnimLayer.Dayang);
            Assert.False(GameUI.instance.zbTran.GetComponent<BoxCollider>().enabled);
            // The collider comes back within 21 s. The cool-down keeps running through the Dayang
            // transform.
            Until(game, () => GameUI.instance.zbTran.GetComponent<BoxCollider>().enabled, 21);
            Until(game, () => Runner.aLayer == AnimLayer.Base);
            game.Do("click zbTran");
            Assert.Equal(AnimLayer.Kart, Runner.aLayer);
        }
    }

    /// <summary>Keeps each different screen printed frame by frame.</summary>
    class ScreenProbe : MonoBehaviour
    {
        public List<string> seen = new List<string>();
        void Update()
        {
            string screen = Shell.Screens();
            // Only changes are stored. The result test therefore counts frames in which the screen
            // text changed.
            if (seen.Count == 0 || seen[seen.Count - 1] != screen)
                seen.Add(screen);
        }
    }

    [Fact]
    public void EscapeOrThePauseButtonPausesContinueCountsDownAndQuitLeavesTheRun()
    {
        using (Game game = Run("run-pause"))
        {
            game.Do("key Escape");
            // The Escape key opens the pause screen, with its quit confirmation showing, and stops
            // game time.
            Assert.Contains("[PauseUI] | 退出游戏 | 继续游戏", game.Screen);
            Assert.Contains("您确定要退出游戏吗？", game.Screen);
            Assert.Equal(0, Time.timeScale);
            float x = X;
            game.Do("click noBt");
            game.Do("wait 2");
            // noBt declines the quit. Time stays stopped, so two seconds of waiting leave X
            // unchanged.
            Assert.Equal(x, X);

            // The probe is put on UIController and records the countdown screens as they go by.
            ScreenProbe probe = GameObject.Find("UIController").AddComponent<ScreenProbe>();
            float real = Time.realtimeSinceStartup;
            game.Do("click continueGameBt");
            foreach (string count in new[] { "3", "2", "1", "GO!" })
                Assert.Contains(probe.seen, screen => screen.StartsWith("[GameUI] | X0 | X0 | X0 | " + count + " | "));
            // The countdown runs on real time. At least 4 s of real time pass for 3, 2, 1 and GO!.
            Assert.True(Time.realtimeSinceStartup - real >= 4, "counts on real time");
            Assert.DoesNotContain("[PauseUI]", game.Screen);
            Assert.Equal(1, Time.timeScale);
            Assert.True(X > x, "runs again");

            game.Do("click pauseBt");
            Assert.Contains("[PauseUI]", game.Screen);
            game.Do("click quitGameBt");
            Assert.Contains("[ResultUI]", game.Screen);
            Assert.DoesNotContain("[GameUI]", game.Screen);
            // Quitting from the pause screen shows the result and removes _senceData.
            Assert.Null(GameObject.Find("_senceData"));

            int energy = Player.energy;
            Assert.Contains("[fightPropUI]", game.Do("click startGameBt"));
            game.Do("press fightPropUI.prop_inGamebt_click");
            // A new start from the result screen goes through the prop screen again and costs
            // another 5 energy.
            Assert.Equal(energy - 5, Player.energy);
            Assert.Contains("[GameUI]", game.Screen);
            Assert.True(X > 50 && X < 1000, "a new run");
        }
    }

    [Fact]
    public void AtNoHealthTheReliveScreenSellsAPropAndReliveGoesOnWithFullHealth()
    {
        // hp 10 sets the run's health to 10, so one 10-point hit ends it.
        using (Game game = Run("run-death", () => Player.hp = 10))
        {
            Until(game, () => X > 1000);
            // The runner moves into the left lane before the boxes at 1500 and 1600.
            game.Do("swipe left");
            Until(game, () => Data.isEnergyZero());
            Assert.DoesNotContain("[ReliveUI]", game.Screen);
            game.Do("wait 3");
            // The relive screen appears only after a delay, and the game stays paused while it is
            // shown.
            Assert.Contains("[ReliveUI]", game.Screen);
            Assert.True(Data.isGamePaused());

            ReliveUI relive = game.Find<ReliveUI>();
            // SetData sets the prop the relive screen offers directly. 183001 costs 200 pumpkins.
            relive.SetData(DataManager.instance.getPropbyID(183001));
            Assert.Contains("[ReliveUI] | 磁铁 | 200", Shell.Screens());
            int pumpkin = Player.pumpkin;
            game.Do("click buyProp");
            Assert.Contains("购买成功", game.Screen);
            Assert.Equal(pumpkin - 200, Player.pumpkin);
            Assert.Equal(1, Player.getPropNumFromID(183001));
            game.Do("click yesBt");

            int tomato = Player.tomato;
            relive.SetData(DataManager.instance.getPropbyID(150001));
            game.Do("click buyProp");
            // 150001 is bought through a phone bill instead. It is recorded there, with no success
            // message and no tomato change.
            Assert.Equal(150001, Game.Phone.Bills.Last().propid);
            Assert.DoesNotContain("购买成功", game.Screen);
            Assert.Equal(tomato, Player.tomato);

            game.Do("click relive");
            Assert.DoesNotContain("[ReliveUI]", game.Screen);
            Until(game, () => !Data.isGamePaused(), 3);
            // After the relive, the health is back to the full 10 and the runner is shielded.
            Assert.Equal(10, Data.getCurrentEnergy());
            Assert.True(Data.getProtectState, "shielded after coming back");
            float x = X;
            game.Do("wait 1");
            Assert.True(X > x + 100, "runs on");

            Until(game, () => Data.isEnergyZero());
            game.Do("wait 3");
            game.Do("click quit");
            Assert.Contains("[ResultUI]", game.Screen);
        }
    }

    [Fact]
    public void TheLvButtonsOpenDressUpOverTheReliveScreenAndAfterTheRunInTheMainScene()
    {
        using (Game game = Run("run-dress", () => Player.hp = 10))
        {
            Until(game, () => X > 1000);
            game.Do("swipe left");
            Until(game, () => Data.isEnergyZero());
            game.Do("wait 3");
            // Lv opens DressUI over the relive screen, and going back returns to it.
            Assert.Contains("[DressUI]", game.Do("click Lv"));
            Assert.Contains("[ReliveUI]", game.Do("press DressUI.OnBackBtnClick"));
            Assert.DoesNotContain("[DressUI]", game.Screen);
            game.Do("click quit");
            // After quitting, LvBt on the result screen loads the Main scene and opens DressUI
            // there.
            Assert.Contains("[DressUI]", game.Do("click LvBt"));
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Contains("[MainUI]", game.Do("press DressUI.OnBackBtnClick"));
        }
    }

    [Fact]
    public void TheResultCountsUpWithBonusesAndIsKeptThenShareGivesAGiftAndBackGoesToTheMainScreen()
    {
        using (Game game = Run("run-result", () =>
        {
            Player.integralAddition = 0.5f;
            Player.pumpkinAddition = 0.5f;
            // The 0.5 additions add half the score and half the pumpkins. A best distance of 10
            // makes any run a new record.
            Player.singleDistance = 10;
        }))
        {
            Until(game, () => X > 1160);
            game.Do("click pauseBt");
            int score = Data.CurrentLevelScore, distance = Data.CurrentLevelDistance;
            int pumpkin = Player.pumpkin;
            ScreenProbe probe = GameObject.Find("UIController").AddComponent<ScreenProbe>();
            game.Do("click quitGameBt");
            // Integer division: a score of 211 gives +105.
            int scoreAdd = score / 2;
            // The pumpkin bonus is half of the 16 collected, so +8.
            Assert.Contains("[ResultUI] | 开始游戏 | +" + scoreAdd + " | +8 | " + score + " | 16 | " + distance, game.Screen);
            Assert.True(probe.seen.Count(screen => screen.Contains("[ResultUI]")) > 100, "each counted up over a second");
            Assert.True(game.Find<ResultUI>().DistanceAdd.activeSelf, "new record");
            // The fresh device starts with no totals, so both the total and the single-run values
            // equal the score plus its bonus.
            Assert.Equal(score + scoreAdd, Player.integral);
            Assert.Equal(score + scoreAdd, Player.sigleintefral);
            Assert.Equal(distance, Player.distance);
            Assert.Equal(distance, Player.singleDistance);
            Assert.Equal(pumpkin + 16 + 8, Player.pumpkin);

            int tomato = Player.tomato;
            Game.Phone.WXInstalled = false;
            // Without the app installed, sharing shows a message and gives no gift.
            Assert.Contains("请安装最新版微信客户端!", game.Do("click shareBt"));
            game.Do("click yesBt");
            Game.Phone.WXInstalled = true;
            Assert.Contains("[GetGiftUI] | 恭喜获得", game.Do("click shareBt"));
            game.Do("press GetGiftUI.OnGetBtnClick");
            // The gift from sharing is 50 tomatoes.
            Assert.Equal(tomato + 50, Player.tomato);

            game.Do("click backBt");
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Contains("[MainUI]", game.Screen);
            // The MainTop line shows energy, pumpkins and tomatoes.
            Assert.Contains("[MainTop] | " + Player.energy + " | " + Player.pumpkin + " | " + Player.tomato, game.Screen);
        }
    }

    [Fact]
    public void ANewPlayersFirstRunStopsAtEachObstacleUntilTheShownSwipe()
    {
        using (Game game = Props("run-tutorial", tutorial: true))
        {
            game.Do("press fightPropUI.prop_inGamebt_click");
            Transform arrow = GameUI.instance.newGuide;
            string[] swipes = { "left", "right", "up", "down" };
            // Arrow angles in the same order as swipes: left 90, right 270, up 0, down 180.
            float[] arrows = { 90, 270, 0, 180 };
            for (int step = 0; step < 4; step++)
            {
                Until(game, () => arrow.gameObject.activeSelf);
                Assert.Equal(0, Time.timeScale);
                Assert.Equal(arrows[step], arrow.localEulerAngles.z, 1);
                float x = X;
                // The next swipe in the list is the wrong one (step 0 expects left and tries
                // right). Time stays frozen and the runner does not move.
                game.Do("swipe " + swipes[(step + 1) % 4]);
                Assert.Equal(0, Time.timeScale);
                Assert.Equal(x, X);
                game.Do("swipe " + swipes[step]);
                Assert.Equal(1, Time.timeScale);
                Assert.False(arrow.gameObject.activeSelf);
                // Each correct swipe adds 2 to isNew, so after the four steps it is 8, the value
                // Props sets.
                Assert.Equal(step * 2 + 2, Player.isNew);
            }
            Assert.False(Util.isNew);
            Assert.False(Data.powerupsCollider.activeSelf);
            // The tutorial run ends its four steps with full energy, 50.
            Assert.Equal(50, Data.getCurrentEnergy());
        }
    }
}
