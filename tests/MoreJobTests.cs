/*
 * Plays the game from the test thread to check HUD toggles, the camera, pause, the game-over and
 * clear screens, the ghost, replays, drills, the tutorial, background decorations, sound and
 * select rules. Input goes in through VirtualPad and GameHost.Push, and game state is read back on
 * the game's side through GameHost.Call and Do, often from private fields via GameHost.Private.
 * The nested More helpers build longer steps from these: Keep snapshots stage 1's record, clear
 * state and save files and returns an action that puts them back, and ClearStage1 produces a fresh
 * clear for the tests that need saved data. Tests that change settings, clear state or files undo
 * it in a finally block or at their end, so each test can start from the select with the same
 * data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GamepadHook;
using Microsoft.Xna.Framework.Audio;
using Ninja360;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 13..20, 24 and 25 of shared/JOBS.md, and rules they rest on.</summary>
    public partial class GameTests
    {
        [Fact]
        public void J13_HudTogglesAndCameraControlsWorkInPlay()
        {
            GameHost.EnterStage(2);
            // The flags are read first so the checks below test a flip rather than fixed values,
            // whatever an earlier test left behind.
            bool hint = GameHost.Call(() => Stage.GetInstance().IsDrawHint), ghost = GameHost.Call(() => Stage.GetInstance().IsDrawGhost);
            GameHost.Push(PadInput.Y);
            GameHost.Push(PadInput.X);
            Assert.Equal(!hint, GameHost.Call(() => Stage.GetInstance().IsDrawHint));
            Assert.Equal(!ghost, GameHost.Call(() => Stage.GetInstance().IsDrawGhost));
            // Pushing both buttons again flips the flags back, so later tests see the display
            // settings they started with.
            GameHost.Push(PadInput.Y);
            GameHost.Push(PadInput.X);
            // Three right-shoulder pushes must cycle bgType through 1, 2 and back to 0, which also
            // restores the starting mode.
            var modes = new List<byte>();
            for (int i = 0; i < 3; i++)
            {
                GameHost.Push(PadInput.RightShoulder);
                modes.Add(GameHost.Call(() => (byte)GameHost.Private(Stage.GetInstance(), "bgType")));
            }
            Assert.Equal(new byte[] { 1, 2, 0 }, modes);
            // A lambda, so each call reads the current distance on the game's side instead of a
            // value captured once.
            Func<float> dis = () => GameHost.Call(() => (float)GameHost.Private(GameCamera.GetInstance(), "dis"));
            // Ten frames of full left trigger must move dis past 850; pushing the right stick
            // afterwards must reset it to exactly 800.
            VirtualPad.SetTrigger(PadSide.Left, 1);
            GameHost.Frames(10);
            Assert.True(dis() > 850);
            VirtualPad.SetTrigger(PadSide.Left, 0);
            GameHost.Push(PadInput.RightStick);
            Assert.Equal(800f, dis());
            // The right trigger works the other way, taking dis below 750 from the reset value.
            VirtualPad.SetTrigger(PadSide.Right, 1);
            GameHost.Frames(10);
            Assert.True(dis() < 750);
            VirtualPad.SetTrigger(PadSide.Right, 0);
            GameHost.Push(PadInput.RightStick);
            // A full right tilt of the right stick must, within three frames, shift the camera
            // target 400 units right of the player, to within 1.
            VirtualPad.SetStick(PadSide.Right, 1, 0);
            GameHost.Frames(3);
            Assert.Equal(400f, GameHost.Call(() => GameCamera.GetInstance().Target.X - Player.GetInstance().Position.X), 1);
            GameHost.ToSelect();
        }

        [Fact]
        public void J14_PauseResumesRetriesAndGoesBack()
        {
            GameHost.EnterStage(2);
            // Start opens the pause menu and B closes it again without leaving play.
            GameHost.Push(PadInput.Start);
            Assert.Equal(MenuState.Pause, GameHost.Menu);
            GameHost.Push(PadInput.B);
            Assert.Equal(State.Game, More.NowState);
            // Two Start pushes open and close the pause menu, so the game state must still be
            // Game.
            GameHost.Push(PadInput.Start);
            GameHost.Push(PadInput.Start);
            Assert.Equal(State.Game, More.NowState);
            // The stick is held right until kNum reads 2, within a 600-frame limit.
            VirtualPad.SetStick(PadSide.Left, 1, 0);
            Assert.True(GameHost.Until(() => More.Coins() == 2, 600));
            VirtualPad.ReleaseAll();
            // Pause, then A (retry) must start a countdown that restores kNum to 3 and puts the
            // player back at x = -480.
            GameHost.Push(PadInput.Start);
            GameHost.Push(PadInput.A);
            Assert.True(GameHost.Until(() => More.NowState == State.CountDown, 600));
            Assert.Equal(3, More.Coins());
            Assert.Equal(-480f, GameHost.Call(() => Player.GetInstance().Position.X));
            Assert.True(GameHost.Until(() => More.NowState == State.Game, 600));
            // From an ordinary stage, Back must end on the Miss screen rather than the select.
            More.Back();
            Assert.Equal(MenuState.Miss, GameHost.Menu);
        }

        [Fact]
        public void J15_GameOverScreenReturnsToTheSelectWithItsMusic()
        {
            GameHost.EnterStage(2);
            // After Back the game-over screen must play its own cue.
            More.Back();
            Assert.Equal("kashiwagi", More.Bgm());
            // A is pushed until the Miss screen is left, which must return to the select in the
            // Title state with the select's cue playing again.
            More.PushWhile(PadInput.A, MenuState.Miss);
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect, 600));
            Assert.Equal(State.Title, More.NowState);
            Assert.Equal("takanoniharuka", More.Bgm());
        }

        [Fact]
        public void J16_ClearingRanksRecordsAndSavesThenReturns()
        {
            GameHost.ToSelect();
            // The snapshot is restored in finally, so stage 1's data comes back even when an
            // assertion fails.
            Action restore = More.Keep();
            try
            {
                int time = int.Parse(More.ClearStage1());
                string g, s, b;
                TargetTimeManage.GetTargetTime(StageID.Stage001, out g, out s, out b);
                // The expected rank uses inclusive limits: a time of 3000 against a gold limit of
                // "03000" is Gold, and 3001 falls through to the silver test.
                var rank = time <= int.Parse(g) ? ClearRank.Gold : time <= int.Parse(s) ? ClearRank.Silver
                    : time <= int.Parse(b) ? ClearRank.Bronze : ClearRank.NoRank;
                Assert.Equal(rank, GameHost.Call(() => (ClearRank)GameHost.Private(Clear.GetInstance(), "clearRank")));
                // The stored time is zero-padded to five digits, so 1234 must read back as
                // "01234".
                Assert.Equal(time.ToString("00000"), GameHost.Call(() => ClearTimeManage.GetInstance().GetTime(StageID.Stage001)));
                Assert.Equal((byte)rank, GameHost.Call(() => ClearState.GetInstance().GetClearState(StageID.Stage001)));
                // The save runs over several frames, so the files are read only once IsSave has
                // dropped back to false.
                Assert.True(GameHost.Until(() => !GameMain.GetInstance().IsSave, 600));
                // Read uses BinaryReader.ReadString, so each file must start with a
                // length-prefixed string holding the time, the rank number or "S".
                Assert.StartsWith(time.ToString("00000"), More.Read("Data.nin"));
                Assert.StartsWith(((int)rank).ToString(), More.Read("Clear.nin"));
                Assert.StartsWith("S", More.Read("GhostStage001.nin"));
                Assert.StartsWith("S", More.Read("ReplayStage001.nin"));
                // A is pushed until the clear screen is left, which must lead back to the select.
                More.PushWhile(PadInput.A, MenuState.Clear);
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect, 600));
            }
            finally
            {
                restore();
            }
        }

        [Fact]
        public void J17_GhostFollowsTheBestRunsPath()
        {
            GameHost.ToSelect();
            Action restore = More.Keep();
            try
            {
                More.ClearStage1();
                // The ghost file holds fields split by '_': the first is "S" plus a count, then
                // that many floats, so "S3_1_2_3" gives the path [1, 2, 3].
                string[] file = More.Read("GhostStage001.nin").Split('_');
                var path = file.Skip(1).Take(int.Parse(file[0].Substring(1))).Select(float.Parse).ToList();
                // Entering the stage again makes the ghost replay the run that was just saved.
                GameHost.EnterStage(2);
                var model = GameHost.Call(() => (MyModel)GameHost.Private(Ghost.GetInstance(), "model"));
                var seen = new List<float>();
                // One x position is collected each time Until checks its condition, stopping at
                // 150 samples or after 200 frames.
                GameHost.Until(() => { seen.Add(model.PosX); return seen.Count >= 150; }, 200);
                int j = 0;
                // Each sample must occur in the path at or after the previous match, so the ghost
                // follows the recorded order; a repeated x can match the same index again.
                foreach (float x in seen)
                {
                    j = path.IndexOf(x, j);
                    Assert.True(j >= 0, "ghost off its path at " + x);
                }
                // More than 20 distinct positions shows the ghost actually moved rather than
                // standing still.
                Assert.True(seen.Distinct().Count() > 20);
                Assert.Contains(model, More.DrawQueue());
                // No input was given, so the player must still be at its start while the ghost
                // moves on its own.
                Assert.Equal(-480f, GameHost.Call(() => Player.GetInstance().Position.X));
            }
            finally
            {
                // The stage is left before restore rewrites the files it may use.
                GameHost.ToSelect();
                restore();
            }
        }

        [Fact]
        public void J18_ReplayRunsTheSavedInputAtThreeSpeedsWithoutSaving()
        {
            GameHost.ToSelect();
            Action restore = More.Keep();
            try
            {
                More.ClearStage1();
                GameHost.ToSelect();
                // Last-write times of every save file, compared at the end to show the replay
                // wrote nothing.
                var saved = Directory.GetFiles(More.Dir).ToDictionary(f => f, File.GetLastWriteTimeUtc);
                // After a clear of stage 1, X on the select starts its replay.
                GameHost.Push(PadInput.X);
                Assert.True(GameHost.Until(() => More.NowState == State.Game, 1200));
                var ticks = new List<long>();
                // Each B push changes the speed: the frame time must go from 1/30 s to 1/120 s to
                // 1/60 s, ending at normal speed.
                for (int i = 0; i < 3; i++)
                {
                    GameHost.Push(PadInput.B);
                    ticks.Add(GameHost.Call(() => GameHost.Game.TargetElapsedTime.Ticks));
                }
                Assert.Equal(new[] { TimeSpan.TicksPerSecond / 30, TimeSpan.TicksPerSecond / 120, TimeSpan.TicksPerSecond / 60 }, ticks);
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Clear, 1500));
                // The same files with the same write times means the replay reaching its clear
                // screen saved nothing.
                Assert.Equal(saved, Directory.GetFiles(More.Dir).ToDictionary(f => f, File.GetLastWriteTimeUtc));
            }
            finally
            {
                GameHost.ToSelect();
                restore();
            }
        }

        [Fact]
        public void J19_ExampleAndTechniqueDrillsPlayTheirRecordingsAndReturn()
        {
            GameHost.ToSelect();
            // The clear state is saved here and written back in finally.
            byte state = GameHost.Call(() => ClearState.GetInstance().GetClearState(StageID.Stage001));
            try
            {
                // Clear state 1 is set so that B on page 2 may start the example drill.
                GameHost.Do(() => ClearState.GetInstance().SetClearState(StageID.Stage001, 1));
                GameHost.SelectPage(2);
                More.Drill(PadInput.B, "Examplekantan1", true);
                GameHost.SelectPage(1);
                // The technique stage advances on A and wraps from 5 to 1: current 2 gives 3,
                // current 5 gives 1.
                int next = GameHost.Call(() => StageSelect.GetInstance().TechniqueStage) % 5 + 1;
                GameHost.Push(PadInput.A);
                Assert.Equal(next, GameHost.Call(() => StageSelect.GetInstance().TechniqueStage));
                // The recording name is "Technique" plus the name StageManage gives for the
                // selected technique stage.
                string name = "Technique" + StageManage.GetStageName(StageID.Technique1 + next - 1);
                // The Gold drill runs to its end; the Silver and Bronze drills are left through
                // pause's back.
                More.Drill(PadInput.X, name + "Gold", true);
                More.Drill(PadInput.Y, name + "Silver", false);
                More.Drill(PadInput.B, name + "Bronze", false);
            }
            finally
            {
                GameHost.ToSelect();
                GameHost.Do(() => ClearState.GetInstance().SetClearState(StageID.Stage001, state));
            }
        }

        [Fact]
        public void J19_DrillAfterAClearedStageDrawsNoLeftoverGhost()
        {
            GameHost.ToSelect();
            byte state = GameHost.Call(() => ClearState.GetInstance().GetClearState(StageID.Stage001));
            try
            {
                // With clear state 0, entering the stage must leave IsNowStageClear set, the
                // situation in which a ghost could be left over for the drill.
                GameHost.Do(() => ClearState.GetInstance().SetClearState(StageID.Stage001, 0));
                GameHost.EnterStage(2);
                Assert.True(GameHost.Call(() => StageTime.GetInstance().IsNowStageClear));
                GameHost.ToSelect();
                GameHost.SelectPage(1);
                // X on page 1 starts a drill; three frames in, the ghost's model must not be in
                // the draw queue.
                GameHost.Push(PadInput.X);
                Assert.True(GameHost.Until(() => More.NowState == State.Game, 1200));
                GameHost.Frames(3);
                Assert.DoesNotContain(GameHost.Call(() => GameHost.Private(Ghost.GetInstance(), "model")), More.DrawQueue());
            }
            finally
            {
                GameHost.ToSelect();
                GameHost.Do(() => ClearState.GetInstance().SetClearState(StageID.Stage001, state));
            }
        }

        [Fact]
        public void J20_TutorialWalksItsPagesAndStagesBackToTheSelect()
        {
            // The ghost flag at start is kept so it can be written back at the end.
            bool ghost = More.StartTutorial();
            // Which pages advance with B instead of X depends on IsJapan; every other page takes
            // X.
            int[] bPages = GameHost.Call(() => Game1.GetObject.IsJapan) ? new[] { 3, 6, 7, 8 } : new[] { 3, 7, 8, 9 };
            for (int page = 0; page < 14; page++)
            {
                Assert.Equal(page, More.TutorialPage());
                GameHost.Push(bPages.Contains(page) ? PadInput.B : PadInput.X);
                // After each push the test waits until the menu is back on the tutorial, since a
                // page change may pass through other screens.
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Tutorial, 600));
            }
            // After 14 pushes the tutorial must be on page 14 in stage Tutorial05, where B leaves
            // to the select.
            Assert.Equal(14, More.TutorialPage());
            Assert.Equal(StageID.Tutorial05, GameHost.Call(() => Stage.GetInstance().NowStageID));
            GameHost.Push(PadInput.B);
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect, 600));
            GameHost.Do(() => Stage.GetInstance().IsDrawGhost = ghost);
        }

        [Fact]
        public void J20_TutorialStartedAgainShowsTheXGlyph()
        {
            bool ghost = More.StartTutorial();
            // Three X pushes walk the first tutorial pages before the button texture's StartX is
            // checked.
            for (int i = 0; i < 3; i++)
            {
                GameHost.Push(PadInput.X);
            }
            Func<int> glyph = () => GameHost.Call(() => ((MyTexture2D)GameHost.Private(Tutorial.GetInstance(), "button")).StartX);
            Assert.Equal(256, glyph());
            GameHost.Push(PadInput.Start);
            // In the tutorial the pause menu's retry texture must be fully transparent (Alpha 0).
            Assert.Equal(0, GameHost.Call(() => ((MyTexture2D)GameHost.Private(Pause.GetInstance(), "retry")).Alpha));
            // Unlike Back, A alone leaves here, as no DPadDown is pushed first.
            GameHost.Push(PadInput.A);
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect, 600));
            More.StartTutorial();
            Assert.Equal(0, More.TutorialPage());
            // On the second start the tutorial is back on page 0 but the button texture's StartX
            // must now be 384, not the 256 seen before.
            Assert.Equal(384, glyph());
            GameHost.ToSelect();
            GameHost.Do(() => Stage.GetInstance().IsDrawGhost = ghost);
        }

        [Fact]
        public void J24_EachBackgroundSpawnsItsOwnDriftingDecorations()
        {
            // The decoration types each background may spawn; anything else in the list fails the
            // test.
            var kinds = new Dictionary<BackID, Type[]>
            {
                { BackID.Jounai, new[] { typeof(NozokiNinja), typeof(KakureNinja) } },
                { BackID.Shiro, new[] { typeof(Toki), typeof(Suzume), typeof(Tako) } },
                { BackID.Kouyou, new[] { typeof(Kaede) } },
                { BackID.Chikurin, new[] { typeof(Sasa) } },
            };
            GameHost.EnterStage(2);
            // The list object is fetched once, and the checks below read its Count and contents as
            // the stage updates.
            var list = GameHost.Call(() => (List<AsobiBase>)GameHost.Private(AsobiFacade.GetInstance(), "asobiList"));
            foreach (var kind in kinds)
            {
                // Spawns are random: the stage's own frame update runs until one comes.
                Assert.True(GameHost.Call(() =>
                {
                    // Reset runs before Back is changed, and the loop stops after 10000 updates if
                    // nothing spawns.
                    AsobiFacade.GetInstance().Reset();
                    Stage.GetInstance().Back = kind.Key;
                    for (int i = 0; i < 10000 && list.Count == 0; i++) Stage.GetInstance().Update();
                    return list.Count > 0;
                }));
                // Every spawned decoration must be one of the types listed for the current
                // background.
                Assert.All(GameHost.Call(() => list.Select(a => a.GetType()).ToArray()), t => Assert.Contains(t, kind.Value));
                AsobiBase one = GameHost.Call(() => list[0]);
                // Position and useTexture are recorded so that later movement or a texture change
                // can be detected.
                var look = GameHost.Call(() => Tuple.Create(one.Position, GameHost.Private(one, "useTexture")));
                // The decoration must be queued for drawing within three frames.
                Assert.True(GameHost.Until(() => More.DrawQueue().Contains(one), 3));
                // Within 120 frames the decoration must move, change texture or leave the list.
                Assert.True(GameHost.Until(() => !list.Contains(one) || !look.Equals(Tuple.Create(one.Position, GameHost.Private(one, "useTexture"))), 120));
            }
            // With no camera a billboard faces the fixed fallback view.
            GameHost.Do(() =>
            {
                // The static camera field is cleared, and finally puts it back so later frames
                // still have their camera; the test passes if Rendering does not throw.
                var camera = typeof(Camera).GetField("camera", Any);
                object kept = camera.GetValue(null);
                camera.SetValue(null, null);
                try
                {
                    new Billboard(TextureName.Leaf).Rendering();
                }
                finally
                {
                    camera.SetValue(null, kept);
                }
            });
            GameHost.ToSelect();
        }

        [Fact]
        public void J25_MusicFadesBetweenScreensAndEffectsPlay()
        {
            GameHost.ToSelect();
            Assert.Equal("takanoniharuka", More.Bgm());
            GameHost.SelectPage(2);
            // PushPlays checks that each push starts its sound effect while the button is held.
            Assert.True(More.PushPlays(PadInput.DPadRight, "stageChange"));
            Assert.True(More.PushPlays(PadInput.A, "wind"));
            // Leaving the select must lower the music volume below 0.9 during the leaf-in
            // animation; in play it must be back at 1.
            Assert.True(GameHost.Until(() => More.MusicVolume() < 0.9f && GameHost.Menu == MenuState.LeafInAnimeGame, 600));
            Assert.True(GameHost.Until(() => More.NowState == State.Game, 1200));
            Assert.Contains(More.Bgm(), new[] { "akatsuki-japan", "izuru", "enishi-japan", "193" });
            Assert.Equal(1f, More.MusicVolume());
            // A jumps in play and must play the "jump" cue.
            Assert.True(More.PushPlays(PadInput.A, "jump"));
            GameHost.ToSelect();
        }

        [Fact]
        public void R_SelectOffersReplayOnlyWhenPlayedAndExampleOnlyForGoldOrSilver()
        {
            GameHost.ToSelect();
            byte state = GameHost.Call(() => ClearState.GetInstance().GetClearState(StageID.Stage001));
            try
            {
                GameHost.SelectPage(2);
                // Clear state 4 with X, then state 2 with B: in both cases the menu must stay on
                // StageSelect three frames later.
                foreach (var press in new[] { Tuple.Create(4, PadInput.X), Tuple.Create(2, PadInput.B) })
                {
                    GameHost.Do(() => ClearState.GetInstance().SetClearState(StageID.Stage001, (byte)press.Item1));
                    GameHost.Push(press.Item2);
                    GameHost.Frames(3);
                    Assert.Equal(MenuState.StageSelect, GameHost.Menu);
                }
            }
            finally
            {
                GameHost.ToSelect();
                GameHost.Do(() => ClearState.GetInstance().SetClearState(StageID.Stage001, state));
            }
        }

        [Fact]
        public void R_RecordingKeepsOnlyStickTiltsThatMoveThePlayer()
        {
            GameHost.ToSelect();
            // Move acts on a tilt over 0.2, so a replay must get back every recorded value over 20.
            int[] rec = GameHost.Call(() =>
            {
                InputRecord ir = InputRecord.GetInstance();
                // isStart is kept so recording is stopped again only if it was not running before.
                bool started = (bool)GameHost.Private(ir, "isStart");
                ir.Start();
                ir.ResetRec();
                // Expected queues: X [0, 21], Y [0, -21], A [0, 1], so a tilt of 20 is stored as
                // 0, 21 is kept, and the A flag is stored as 0 or 1.
                ir.AddInput(20, -20, false);
                ir.AddInput(21, -21, true);
                int[] r = ir.GetRecLeftXQue().Concat(ir.GetRecLeftYQue()).Select(v => (int)v).Concat(ir.GetRecAQue().Select(v => (int)v)).ToArray();
                ir.ResetRec();
                if (!started) ir.Stop();
                return r;
            });
            Assert.Equal(new[] { 0, 21, 0, -21, 0, 1 }, rec);
        }

        // Helpers, nested so that their names cannot clash with other files'.
        static class More
        {
            internal static State NowState
            {
                get { return GameHost.Call(() => GameState.GetInstance().NowState); }
            }

            // In play: pause, then back (game-over screen, or the select for drills and replays).
            internal static void Back()
            {
                // Start opens pause, DPadDown moves to the back entry and A confirms it.
                GameHost.Push(PadInput.Start);
                GameHost.Push(PadInput.DPadDown);
                GameHost.Push(PadInput.A);
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect || GameHost.Menu == MenuState.Miss, 600));
            }

            // Pushes the button until the screen is left (it waits for its animation first).
            internal static void PushWhile(PadInput button, MenuState screen)
            {
                // At most 40 pushes, so a screen that never leaves cannot hang the test.
                for (int i = 0; i < 40 && GameHost.Menu == screen; i++)
                {
                    GameHost.Push(button);
                }
            }

            internal static int Coins()
            {
                // kNum from StageTime; J14 expects 3 after a retry.
                return GameHost.Call(() => (int)GameHost.Private(StageTime.GetInstance(), "kNum"));
            }

            // The save container: the one folder under the storage root.
            internal static string Dir
            {
                // Single throws unless the storage root holds exactly one folder.
                get { return Directory.GetDirectories(GameHost.StorageRoot).Single(); }
            }

            internal static string Read(string file)
            {
                // BinaryReader.ReadString reads one length-prefixed string from the start of the
                // file.
                using (var r = new BinaryReader(File.OpenRead(Path.Combine(Dir, file))))
                {
                    return r.ReadString();
                }
            }

            // What the last frame queued for see-through drawing.
            internal static object[] DrawQueue()
            {
                // Empty slots in gameObject are null and are dropped.
                return GameHost.Call(() => ((object[])GameHost.Private(Basic.GetInstance(), "gameObject")).Where(o => o != null).ToArray());
            }

            // Stage 1's best time, clear state and the saved files, put back by the returned action.
            internal static Action Keep()
            {
                // File contents are copied as bytes, together with the record and clear state,
                // before the test changes any of them.
                string dir = Dir;
                var files = Directory.GetFiles(dir).ToDictionary(f => f, File.ReadAllBytes);
                string time = GameHost.Call(() => ClearTimeManage.GetInstance().GetTime(StageID.Stage001));
                byte state = GameHost.Call(() => ClearState.GetInstance().GetClearState(StageID.Stage001));
                return () =>
                {
                    // Restoring waits for any save in progress, so it cannot write over the
                    // restored files.
                    GameHost.Until(() => !GameMain.GetInstance().IsSave, 600);
                    GameHost.Do(() =>
                    {
                        ClearTimeManage.GetInstance().SetTime(StageID.Stage001, time);
                        ClearState.GetInstance().SetClearState(StageID.Stage001, state);
                    });
                    // Files the test created are deleted, then every original file is written back
                    // with its old bytes.
                    foreach (string f in Directory.GetFiles(dir).Where(f => !files.ContainsKey(f)))
                    {
                        File.Delete(f);
                    }
                    foreach (var f in files)
                    {
                        File.WriteAllBytes(f.Key, f.Value);
                    }
                };
            }

            // Clears stage 1 as a first clear (stick held right); returns the time.
            internal static string ClearStage1()
            {
                GameHost.Do(() =>
                {
                    // The record and clear state are overwritten first, so the outcome does not
                    // depend on what earlier tests left.
                    ClearTimeManage.GetInstance().SetTime(StageID.Stage001, "95999");
                    ClearState.GetInstance().SetClearState(StageID.Stage001, 4);
                });
                GameHost.EnterStage(2);
                VirtualPad.SetStick(PadSide.Left, 1, 0);
                // The stick stays held right until the clear screen appears, within 1500 frames.
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Clear, 1500));
                VirtualPad.ReleaseAll();
                return GameHost.Call(() => StageTime.GetInstance().GetTime());
            }

            // A drill must load its Content/Data recording and end on the select: run to its clear, or by pause's back.
            internal static void Drill(PadInput button, string file, bool run)
            {
                string text = File.ReadAllText("Content/Data/" + file + ".nin");
                // The step count is the number between the first 'S' and the next '_': "S120_..."
                // gives 120.
                int count = int.Parse(text.Substring(text.IndexOf('S') + 1).Split('_')[0]);
                GameHost.Push(button);
                Assert.True(GameHost.Until(() => NowState == State.Game, 1200));
                // The loaded recording's left-stick X queue must hold exactly that many entries.
                Assert.Equal(count, GameHost.Call(() => ((Queue<short>)GameHost.Private(InputRecord.GetInstance(), "keepleftxStcQue")).Count));
                if (!run)
                {
                    Back();
                }
                // The wait allows the recording's full length plus 1200 frames before failing.
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect || GameHost.Menu == MenuState.Miss, count + 1200));
                // A drill must end on the select, never on the Miss screen.
                Assert.Equal(MenuState.StageSelect, GameHost.Menu);
            }

            internal static bool StartTutorial()
            {
                GameHost.ToSelect();
                // The ghost flag is read before the tutorial starts so the calling test can write
                // it back.
                bool ghost = GameHost.Call(() => Stage.GetInstance().IsDrawGhost);
                GameHost.SelectPage(0);
                GameHost.Push(PadInput.A);
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Tutorial, 1200));
                return ghost;
            }

            internal static int TutorialPage()
            {
                // state is a byte field, cast to int for comparison with page numbers.
                return GameHost.Call(() => (int)(byte)GameHost.Private(Tutorial.GetInstance(), "state"));
            }

            internal static string Bgm()
            {
                var cue = GameHost.Call(() => (Cue)GameHost.Private(Sound.GetObject(), "cue"));
                // A cue that exists but has stopped counts as no music, giving null.
                return cue != null && cue.IsPlaying ? cue.Name : null;
            }

            // Whether the button's push plays the sound effect (a short cue: looked for while held).
            internal static bool PushPlays(PadInput button, string cue)
            {
                VirtualPad.Press(button);
                // The engine's active cues are searched for up to four frames while the button is
                // still held, since a short effect ends quickly.
                bool played = GameHost.Until(() => ((List<Cue>)GameHost.Private(GameHost.Private(Sound.GetObject(), "audioEngine"), "ActiveCues")).Any(c => c.Name == cue && c.IsPlaying), 4);
                VirtualPad.Release(button);
                // Three frames after release let the push finish before the next step.
                GameHost.Frames(3);
                return played;
            }

            internal static float MusicVolume()
            {
                // The Music category's current volume, read from the first element of its private
                // _volume array.
                return GameHost.Call(() => ((float[])GameHost.Private(((AudioEngine)GameHost.Private(Sound.GetObject(), "audioEngine")).GetCategory("Music"), "_volume"))[0]);
            }
        }
    }
}
