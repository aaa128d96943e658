/*
 * Drives the one running game through GameHost. Each test reads or changes the game's singletons
 * on the game thread with Call or Do, pushes buttons on the virtual pad, and reads private fields
 * and methods by reflection to check the stage select, save files, record checks, pad edges and
 * music volume. Any test that changes shared state (clear states, times, trial flag, background,
 * volume, replay flag) puts it back in a finally block, because later tests in the same process
 * start from what it leaves. Z23 stops the game thread, so it must run after every other test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using GamepadHook;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Ninja360;
using Xunit;
using static GamepadHook.VirtualPad;
using static Tests.GameHost;

namespace Tests
{
    // Jobs 2-5, 21-23 and 26 (stage select, saved data, presence) and the rules they rest on.
    public partial class GameTests
    {
        /// <summary>
        /// Non-public members, instance or static, so one flag set finds the select's private
        /// method and GameHost's private static gameThread field.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static string SaveDir
        {
            // OpenContainer makes root/title, and GameHost.Start pointed STORAGE_ROOT at
            // StorageRoot, so the tests expect the game's save files in this folder.
            get { return Path.Combine(StorageRoot, "Ninja360°"); }
        }

        // A private field, or an Is... property, of the select.
        static object Sel(string member)
        {
            // Runs on the game thread. A name starting with "Is" goes to PrivateProperty and any
            // other name to Private: Sel("IsPlayOk") reads a property, Sel("rank") a field.
            return Call(() => member.StartsWith("Is") ? PrivateProperty(StageSelect.GetInstance(), member) : Private(StageSelect.GetInstance(), member));
        }

        static void CheckIsPlayOk()
        {
            // Invoked with no arguments. Callers run it inside Do, so it runs on the game thread.
            typeof(StageSelect).GetMethod("CheckIsPlayOk", Any).Invoke(StageSelect.GetInstance(), null);
        }

        // Runs body with the clear states, and puts them, the trial flag and the select's lock back.
        static void WithClears(Action<byte[]> body)
        {
            // The body starts on the stage select.
            ToSelect();
            // This is the game's own array, not a copy, so writes made by the body change the
            // clear states the game sees.
            byte[] clear = Call(() => (byte[])Private(ClearState.GetInstance(), "clear"));
            // The copy that the finally block restores from.
            byte[] saved = (byte[])clear.Clone();
            try
            {
                body(clear);
            }
            finally
            {
                // The body may turn trial mode off; every test expects it on.
                Guide.IsTrialMode = true;
                // CopyTo writes into the same array the game holds. CheckIsPlayOk then recomputes
                // the lock for the current page, so the select does not keep a lock decided by the
                // body's values.
                Do(() => { saved.CopyTo(clear, 0); CheckIsPlayOk(); });
            }
        }

        [Fact]
        public void J02_SaveFilesAreWrittenAtStartAndReadBack()
        {
            ToSelect();
            // Both files must already exist after GameHost.Start, before this test writes
            // anything.
            string data = Path.Combine(SaveDir, "Data.nin"), clear = Path.Combine(SaveDir, "Clear.nin");
            Assert.True(File.Exists(data) && File.Exists(clear));
            ClearTimeManage times = ClearTimeManage.GetInstance();
            ClearState states = ClearState.GetInstance();
            // The current Stage005 time and clear state, kept for the finally block.
            string time = Call(() => times.GetTime(StageID.Stage005));
            byte state = Call(() => states.GetClearState(StageID.Stage005));
            try
            {
                Do(() =>
                {
                    // Known values are written to disk first.
                    times.SetTime(StageID.Stage005, "00123");
                    states.SetClearState(StageID.Stage005, 0);
                    DataManage.SaveFile(data);
                    DataManage.SaveClearFile(clear);
                    // Memory then gets different values, so only a real reload can bring 00123 and
                    // 0 back.
                    times.SetTime(StageID.Stage005, "95999");
                    states.SetClearState(StageID.Stage005, 4);
                    // The start's storage path again, as after a restart.
                    DataManage.isVi = true;
                    DataManage.GameStart();
                });
                // GameStart read the files back over the values set just before it.
                Assert.Equal("00123", Call(() => times.GetTime(StageID.Stage005)));
                Assert.Equal(0, Call(() => states.GetClearState(StageID.Stage005)));
                // Page 5 is Stage004, and one Right moves to page 6, Stage005, so the rank shown
                // is the reloaded state 0.
                SelectPage(5);
                Push(PadInput.DPadRight);
                Assert.Equal(0, ((MyTexture2D)Sel("rank")).StartX); // the gold medal
            }
            finally
            {
                // Memory and both files get the original values back, so later runs read what was
                // there before.
                Do(() =>
                {
                    times.SetTime(StageID.Stage005, time);
                    states.SetClearState(StageID.Stage005, state);
                    DataManage.SaveFile(data);
                    DataManage.SaveClearFile(clear);
                });
            }
        }

        [Fact]
        public void J03_SelectBrowsesWithWrapFivesAndStickRepeat()
        {
            // Pushes a button, then checks both the page index and the stage shown as the preview.
            Action<PadInput, int, StageID> step = (button, page, preview) =>
            {
                Push(button);
                Assert.Equal(page, Page);
                Assert.Equal(preview, Call(() => Stage.GetInstance().NowStageID));
            };
            ToSelect();
            SelectPage(0);
            // Left from page 0 wraps to page 100, Stage099.
            step(PadInput.DPadLeft, 100, StageID.Stage099);
            // Waits for the change sound to end, so the check after the next push sees a newly
            // started cue.
            Assert.True(Until(() => !Playing("stageChange"), 600));
            step(PadInput.DPadRight, 0, StageID.Tutorial01);
            // Moving to another page starts the stageChange cue.
            Assert.True(Call(() => Playing("stageChange")));
            // RB moves five pages, 0 to 5, which previews Stage004. LB moves five back, and LB on
            // page 0 wraps to 100.
            step(PadInput.RightShoulder, 5, StageID.Stage004);
            step(PadInput.LeftShoulder, 0, StageID.Tutorial01);
            step(PadInput.LeftShoulder, 100, StageID.Stage099);
            // Right on page 100 wraps back to page 0.
            Push(PadInput.DPadRight);
            // A held stick: one step, then auto-repeat.
            SetStick(PadSide.Left, 1, 0);
            try
            {
                // The stick is held right from page 0. Reaching page 3 needs at least three steps,
                // which only auto-repeat gives.
                Assert.True(Until(() => (int)Private(StageSelect.GetInstance(), "stage") >= 3, 400));
            }
            finally
            {
                // Later tests expect a neutral pad.
                ReleaseAll();
            }
        }

        // Whether a cue of that name is playing (MonoGame's AudioEngine keeps the active cues).
        static bool Playing(string cue)
        {
            // Callers use Playing inside Call or Until, so the cue list is read on the game
            // thread.
            object engine = Private(Sound.GetObject(), "audioEngine");
            return ((List<Cue>)engine.GetType().GetField("ActiveCues", Any).GetValue(engine)).Any(c => c.Name == cue && c.IsPlaying);
        }

        [Fact]
        public void J04_BackgroundChoiceDecidesTheStageMusic()
        {
            ToSelect();
            // Each call reads BackNumber on the game thread.
            Func<BackID> back = () => Call(() => StageSelect.GetInstance().BackNumber);
            BackID was = back();
            try
            {
                // The test expects these five pushes, three Ups then two Downs, to end on Kouyou.
                foreach (PadInput b in new[] { PadInput.DPadUp, PadInput.DPadUp, PadInput.DPadUp, PadInput.DPadDown, PadInput.DPadDown })
                {
                    Push(b);
                }
                Assert.Equal(BackID.Kouyou, back());
                // Page 2 is Stage001.
                EnterStage(2);
                // The stage music cue that is current after the countdown.
                Assert.Equal("enishi-japan", Call(() => ((Cue)Private(Sound.GetObject(), "cue")).Name));
            }
            finally
            {
                ToSelect();
                // Pushes Up while the value is above the original and Down while it is below, one
                // step at a time. So Up lowers the BackID value.
                while (back() != was)
                {
                    Push(back() > was ? PadInput.DPadUp : PadInput.DPadDown);
                }
            }
        }

        [Fact]
        public void J05_LaterPagesNeedClearsAndTrialLocksPastEleven()
        {
            WithClears(clear =>
            {
                // State 4 on every stage; no other test here treats 4 as a clear.
                Do(() => Array.Fill(clear, (byte)4));
                // Page 6, Stage005, is open with no clears.
                SelectPage(6);
                Assert.True((bool)Sel("IsPlayOk"));
                // Page 7 is locked, and A on a locked page leaves the menu on the select.
                Push(PadInput.DPadRight);
                Assert.False((bool)Sel("IsPlayOk"));
                Push(PadInput.A);
                Assert.Equal(MenuState.StageSelect, Menu);
                // Gold (0) on the first four stages.
                Do(() => Array.Fill(clear, (byte)0, 0, 4));
                // Left then Right brings the select back onto page 7, so its lock is decided again
                // with the new states.
                Push(PadInput.DPadLeft);
                Push(PadInput.DPadRight);
                Assert.True((bool)Sel("IsPlayOk"));
                // RB goes from page 7 to 12, Stage011, which is locked while trial mode is on.
                Push(PadInput.RightShoulder);
                Assert.False((bool)Sel("IsPlayOk"));
                // Both stick buttons are held while A is pushed, and the menu still stays on the
                // select.
                Press(PadInput.LeftStick);
                Press(PadInput.RightStick);
                Push(PadInput.A);
                ReleaseAll();
                Assert.Equal(MenuState.StageSelect, Menu);
                Guide.IsTrialMode = false;
                // Moving off and back makes the select check page 12 again without trial mode.
                Push(PadInput.DPadLeft);
                Push(PadInput.DPadRight);
                Assert.Equal(12, Page);
                Assert.True((bool)Sel("IsPlayOk"));
                // 600 gives the rows 240, 360 and 480: tens digits 4, 6 and 8.
                int[] tens = Call(() =>
                {
                    PlayCheckInfo.GetInstance().SetNumber(600);
                    // Element 1 of each row is the tens digit. The asserted StartX is 64 times the
                    // digit: 4, 6 and 8 give 256, 384 and 512.
                    return new[] { "numGold", "numSilver", "numBronze" }.Select(n => ((MyTexture2D[])Private(PlayCheckInfo.GetInstance(), n))[1].StartX).ToArray();
                });
                Assert.Equal(new[] { 256, 384, 512 }, tens);
            });
        }

        [Fact]
        public void J21_RankTotalIsRefreshedOnReturn()
        {
            WithClears(clear =>
            {
                Do(() =>
                {
                    // Stage001 gold (0), Stage002 and Stage003 silver (1), Stage004 to Stage012
                    // bronze (2), Stage013 state 3, and the rest 4.
                    Array.Fill(clear, (byte)4);
                    clear[0] = 0;
                    Array.Fill(clear, (byte)1, 1, 2);
                    Array.Fill(clear, (byte)2, 3, 9);
                    clear[12] = 3;
                });
                // Page 0 is the tutorial. Going in and coming back out is the return that the test
                // name says refreshes the totals.
                SelectPage(0);
                Push(PadInput.A);
                Assert.True(Until(() => Private(MenuFacade.GetInstance(), "state").Equals(MenuState.Tutorial), 1200));
                ToSelect();
                // Gold 1, silver or better 3, bronze or better 12: digit d is cut at 540 + 40 d.
                int[] cells = Call(() =>
                {
                    var d = new[] { "numGold", "numSilver", "numBronze" }.Select(n => (MyTexture2D[])Private(RankTotal.GetInstance(), n)).ToArray();
                    // Element 0 is the tens cell and element 1 the ones cell. The asserted values
                    // show a one-digit count with a tens cell 1 wide, and 12 with tens at 580
                    // (d=1) and ones at 620 (d=2).
                    return new[] { d[0][0].Width, d[0][1].StartX, d[1][0].Width, d[1][1].StartX, d[2][0].StartX, d[2][1].StartX };
                });
                Assert.Equal(new[] { 1, 580, 1, 660, 580, 620 }, cells);
            });
        }

        [Fact]
        public void J22_HoldingBackShowsTheCredits()
        {
            ToSelect();
            // Back stays held until the finally block, so the credits must show while it is down.
            Press(PadInput.Back);
            try
            {
                Assert.True(Until(() => StageSelect.GetInstance().IsDrawCredit, 60));
            }
            finally
            {
                Release(PadInput.Back);
            }
            // After Back is released, the credits must go away within 60 frames.
            Assert.True(Until(() => !StageSelect.GetInstance().IsDrawCredit, 60));
        }

        [Fact]
        public void J26_NobodySignedInKeepsPresenceAndIconModeOff()
        {
            // Play in Stage001 is needed for RB to cycle the background.
            EnterStage(2);
            try
            {
                Do(() =>
                {
                    // Nobody is signed in, so SignedInGamers gives null. Both calls must return
                    // without throwing, and no icon texture may be set.
                    GamerPresenceSet.SetScore();
                    TextureManage.GetInstance().SetIconTexture();
                });
                Assert.Null(Call(() => TextureManage.GetInstance().GetTexture(TextureName.Icon)));
                // RB in play cycles tilt, orbit, hidden; the icon mode is skipped back to tilt.
                foreach (byte expected in new byte[] { 1, 2, 0 })
                {
                    Push(PadInput.RightShoulder);
                    // bgType after each RB push: 1, 2, then 0.
                    Assert.Equal(expected, Call(() => (byte)Private(Stage.GetInstance(), "bgType")));
                    Assert.False(Call(() => Stage.GetInstance().IsUseIcon));
                }
                // An icon draw with the icon mode off puts the part's own texture back.
                Assert.True(Call(() =>
                {
                    // The first normal part that is not an item and not out.
                    PartsBase part = ((List<PartsBase>)Private(Stage.GetInstance(), "objList")).First(p => p is PartsNormal && !p.IsItem && !p.IsOut);
                    BasicEffect effect = (BasicEffect)ModelManage.GetObject().GetModel(part.UseModel).Meshes[0].Effects[0];
                    // The effect's current texture is kept, so it can be put back after the check.
                    Texture2D before = effect.Texture, own = TextureManage.GetInstance().GetTexture(TextureName.Leaf);
                    effect.Texture = own;
                    part.Draw2();
                    bool kept = effect.Texture == own;
                    // The model's shared effect gets its texture back, so later frames draw as
                    // before.
                    effect.Texture = before;
                    return kept;
                }));
            }
            finally
            {
                // Leaves the stage, so the next test starts from the select.
                ToSelect();
            }
        }

        [Fact]
        public void R_SaveFormatsReadBack()
        {
            ToSelect();
            // The example goes in Content/Data under the working directory, the folder from which
            // the shipped examples are also listed below.
            string f = Path.Combine(SaveDir, "RTest.nin"), example = Path.Combine("Content", "Data", "RTest.nin");
            Do(() =>
            {
                ClearTimeManage times = ClearTimeManage.GetInstance();
                ClearState states = ClearState.GetInstance();
                string t = times.GetTime(StageID.Stage099);
                byte s = states.GetClearState(StageID.Stage099);
                Ghost g = Ghost.GetInstance();
                InputRecord r = InputRecord.GetInstance();
                // Reads a private queue field and calls its ToArray by reflection. This gives the
                // contents in queue order without dequeuing anything.
                Func<object, string, Array> q = (o, n) => (Array)Private(o, n).GetType().GetMethod("ToArray").Invoke(Private(o, n), null);
                try
                {
                    // Data and Clear, up to the last stage.
                    times.SetTime(StageID.Stage099, "12345");
                    states.SetClearState(StageID.Stage099, 3);
                    // Each format is saved to the same file f in turn, each save replacing the
                    // last. Memory is changed back before each load, so only the load can bring
                    // the saved value in.
                    DataManage.SaveFile(f);
                    times.SetTime(StageID.Stage099, t);
                    Assert.True(DataManage.LoadFile(f));
                    Assert.Equal("12345", times.GetTime(StageID.Stage099));
                    DataManage.SaveClearFile(f);
                    states.SetClearState(StageID.Stage099, s);
                    Assert.True(DataManage.LoadClearFile(f));
                    Assert.Equal(3, states.GetClearState(StageID.Stage099));

                    // Two samples are recorded. The check expects the x values (-5, 1234) followed
                    // by the y values (7, -300).
                    g.ResetRec();
                    g.Start();
                    g.Add(-5, 7);
                    g.Add(1234, -300);
                    g.Stop();
                    DataManage.SaveGhostFile(f);
                    // The loader takes the bare name "RTest" and finds the file in the save
                    // folder.
                    Assert.True(DataManage.LoadGhostFile("RTest"));
                    Assert.Equal(new short[] { -5, 1234, 7, -300 }, q(g, "playxQue").Cast<short>().Concat(q(g, "playyQue").Cast<short>()));

                    r.ResetRec();
                    r.Start();
                    // Arguments are left stick x, left stick y and the A button. The asserted
                    // read-back gives the second x of 10 as 0, while the y of 30 is kept.
                    r.AddInput(75, -100, true);
                    r.AddInput(10, 30, false);
                    r.Stop();
                    DataManage.SaveReplayFile(f);
                    // An example file is the replay text in one element, with no XML declaration.
                    using (var br = new BinaryReader(File.OpenRead(f)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(example));
                        File.WriteAllText(example, "<r>" + br.ReadString() + "</r>");
                    }
                    // Both loaders must fill the same queues with the same values.
                    foreach (bool fromExample in new[] { false, true })
                    {
                        Assert.True(fromExample ? DataManage.LoadExampleFile("RTest") : DataManage.LoadReplayFile("RTest"));
                        Assert.Equal(new short[] { 75, 0, -100, 30 }, q(r, "playleftxStcQue").Cast<short>().Concat(q(r, "playleftyStcQue").Cast<short>()));
                        Assert.Equal(new byte[] { 1, 0 }, q(r, "playaButQue").Cast<byte>());
                    }
                    // Removed here, so the loop over shipped files does not see it.
                    File.Delete(example);
                    // Every shipped example and drill run loads.
                    foreach (string shipped in Directory.GetFiles(Path.GetDirectoryName(example), "*.nin"))
                    {
                        Assert.True(DataManage.LoadExampleFile(Path.GetFileNameWithoutExtension(shipped)), shipped);
                        // Each loaded file must leave at least one A-button sample.
                        Assert.NotEmpty(q(r, "playaButQue"));
                    }
                }
                finally
                {
                    times.SetTime(StageID.Stage099, t);
                    states.SetClearState(StageID.Stage099, s);
                    // All three reset methods run on both recorders, so neither keeps the test's
                    // samples.
                    foreach (string reset in new[] { "ResetRec", "ResetPlay", "ResetKeep" })
                    {
                        g.GetType().GetMethod(reset).Invoke(g, null);
                        r.GetType().GetMethod(reset).Invoke(r, null);
                    }
                    File.Delete(f);
                    File.Delete(example);
                }
            });
        }

        [Fact]
        public void R_NewRecordOnlyForATieOrBetter()
        {
            ToSelect();
            Do(() =>
            {
                ClearTimeManage m = ClearTimeManage.GetInstance();
                GameState gs = GameState.GetInstance();
                string t = m.GetTime(StageID.Stage010);
                bool replay = gs.IsReplay;
                try
                {
                    // Replay is turned off for these checks and put back in the finally block.
                    gs.IsReplay = false;
                    m.SetTime(StageID.Stage010, "01000");
                    // 01001 is higher than the stored 01000. It is not a record, and the stored
                    // time stays.
                    m.CheckNewRecord(StageID.Stage010, "01001");
                    Assert.False(GameMain.GetInstance().IsNewRecord);
                    Assert.Equal("01000", m.GetTime(StageID.Stage010));
                    // An equal time still counts as a new record.
                    m.CheckNewRecord(StageID.Stage010, "01000");
                    Assert.True(GameMain.GetInstance().IsNewRecord);
                    // A lower time is a record and replaces the stored time.
                    m.CheckNewRecord(StageID.Stage010, "00959");
                    Assert.True(GameMain.GetInstance().IsNewRecord);
                    Assert.Equal("00959", m.GetTime(StageID.Stage010));
                }
                finally
                {
                    m.SetTime(StageID.Stage010, t);
                    GameMain.GetInstance().IsNewRecord = false;
                    gs.IsReplay = replay;
                }
            });
        }

        [Fact]
        public void R_PlayLockAtBlockBoundariesAndTrial()
        {
            WithClears(clear => Do(() =>
            {
                StageSelect sel = StageSelect.GetInstance();
                FieldInfo stage = typeof(StageSelect).GetField("stage", Any);
                // The current page, restored in the finally block.
                int page = (int)stage.GetValue(sel);
                // Whether the page is open with these clear states for Stage001.. (the rest uncleared).
                Func<int, byte[], bool> ok = (p, states) =>
                {
                    // The array is cleared to 4 before each case, so earlier cases leave nothing
                    // behind.
                    Array.Fill(clear, (byte)4);
                    states.CopyTo(clear, 0);
                    stage.SetValue(sel, p);
                    CheckIsPlayOk();
                    return (bool)PrivateProperty(sel, "IsPlayOk");
                };
                try
                {
                    // Each pair differs in a single case: one clear state missing or changed keeps
                    // the page locked, and the next array opens it.
                    Assert.True(ok(6, new byte[0]));
                    Assert.False(ok(7, new byte[] { 0 }));
                    Assert.True(ok(7, new byte[] { 0, 0 }));
                    Assert.False(ok(7, new byte[] { 1, 1, 3 }));
                    Assert.True(ok(7, new byte[] { 0, 1, 1 }));
                    Assert.False(ok(11, new byte[] { 2, 2, 2, 3 }));
                    Assert.True(ok(11, new byte[] { 1, 2, 2, 2 }));
                    Assert.False(ok(12, new byte[] { 0, 0, 0, 0 }));
                    // Page 12 had stayed locked even with four golds. Without trial mode it opens
                    // with the same four.
                    Guide.IsTrialMode = false;
                    Assert.False(ok(12, new byte[] { 0, 0, 0 }));
                    Assert.True(ok(12, new byte[] { 0, 0, 0, 0 }));
                    Assert.True(ok(16, new byte[] { 2, 2, 2, 2, 2, 2, 2, 2 }));
                    Assert.False(ok(17, new byte[] { 0, 0, 0, 0, 1, 1 }));
                }
                finally
                {
                    // Trial mode and the page go back in place before WithClears restores the
                    // clear states.
                    Guide.IsTrialMode = true;
                    stage.SetValue(sel, page);
                }
            }));
        }

        [Fact]
        public void R_PadEdgesAndStickAutoRepeat()
        {
            ToSelect();
            // A pad of its own (the game's keeps its state), reading player one like the game's.
            var pad = (MyGamePad)RuntimeHelpers.GetUninitializedObject(typeof(MyGamePad));
            // No constructor ran, so the eight-byte nTime array is set here by hand.
            typeof(MyGamePad).GetField("nTime", Any).SetValue(pad, new byte[8]);
            // Left stick right, right stick down, and the left stick button held.
            SetStick(PadSide.Left, 1, 0);
            SetStick(PadSide.Right, 0, -1);
            Press(PadInput.LeftStick);
            try
            {
                // Gives the game frames to take in the new pad state.
                Frames(3);
                // All 33 updates run in one game-thread call, so no game frame falls between them.
                string[] seen = Call(() => Enumerable.Range(0, 33).Select(i =>
                {
                    pad.Update(new GameTime());
                    return (pad.IsEnterLSR ? "E" : "") + (pad.IsInputLSR ? "I" : "") + (pad.IsEnterRSD ? "e" : "") + (pad.IsInputRSD ? "i" : "")
                        + (pad.GetButtonPush(PadButton.LS) ? "P" : "") + (pad.GetButtonPress(PadButton.LS) ? "" : "u");
                }).ToArray());
                // The edge on the first update; the repeat on the 21st held update, then every 6th.
                Assert.Equal("EeP", seen[0]);
                // Indexes 20, 26 and 32 are the 21st, 27th and 33rd updates.
                Assert.Equal(new[] { 20, 26, 32 }, Enumerable.Range(0, 33).Where(i => seen[i] == "Ii").ToArray());
                // 33 updates, less the edge update and the three repeats, leaves 29 with no flag
                // at all.
                Assert.Equal(29, seen.Count(x => x == ""));
                ReleaseAll();
                Frames(3);
                Assert.True(Call(() =>
                {
                    // The first update after release shows the release edge and no held or stick
                    // flags.
                    pad.Update(new GameTime());
                    return pad.GetButtonRelease(PadButton.LS) && !pad.IsEnterLSR && !pad.IsInputLSR && !pad.GetButtonPress(PadButton.LS);
                }));
            }
            finally
            {
                ReleaseAll();
            }
        }

        [Fact]
        public void R_MusicVolumeStaysBetweenZeroAndTwo()
        {
            ToSelect();
            Do(() =>
            {
                Sound s = Sound.GetObject();
                Func<float> v = () => (float)Private(s, "volume");
                try
                {
                    // 3 is held to 2.
                    s.SetVolume(3);
                    Assert.Equal(2f, v());
                    // -1 is held to 0, and a further -0.02 keeps it at 0.
                    s.SetVolume(-1);
                    s.AddVolume(-0.02f);
                    Assert.Equal(0f, v());
                    // 1.9 plus 0.5 is 2.4, which is held to 2.
                    s.SetVolume(1.9f);
                    s.AddVolume(0.5f);
                    Assert.Equal(2f, v());
                }
                finally
                {
                    // Volume goes back to 1 for later tests.
                    s.SetVolume(1);
                }
            });
        }

        // Ends the shared game, so it runs last (by name) and does not go back to the select.
        [Fact]
        public void Z23_StartOnTheSelectAsksAndAExits()
        {
            ToSelect();
            // Start on the select opens the exit box, and B closes it.
            Push(PadInput.Start);
            Assert.True((bool)Sel("IsEnd"));
            Push(PadInput.B);
            Assert.False((bool)Sel("IsEnd"));
            // A second Start closes the box again.
            Push(PadInput.Start);
            Push(PadInput.Start);
            Assert.False((bool)Sel("IsEnd"));
            Push(PadInput.Start);
            // The private static field holding the game thread.
            var thread = (Thread)typeof(GameHost).GetField("gameThread", Any).GetValue(null);
            // A in the open box ends the game. Join returns true only once Run has returned and
            // the thread has finished.
            Press(PadInput.A);
            try
            {
                Assert.True(thread.Join(30000));
            }
            finally
            {
                Release(PadInput.A);
            }
        }
    }
}
