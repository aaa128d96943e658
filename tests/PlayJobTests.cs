/*
 * Drives one running game through GameHost and VirtualPad to check a stage from the A press on the
 * select screen through the countdown, play, coins, checkpoints, restarts, the time limit and the
 * clear, along with a few rules underneath them: stage reading, ray hits, climbing and the leaf
 * wipe. The nested Run helpers read game state through GameHost.Call and GameHost.Private, and
 * write private fields with Run.Set. All tests share the one game, so most of them first return to
 * the select screen with GameHost.ToSelect. Tests that change records, files or the built stage
 * put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GamepadHook;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Ninja360;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 6 to 12 (a stage from its start to its end) and the rules they rest on.</summary>
    public partial class GameTests
    {
        [Fact]
        public void J06_AOnAnOpenPageWipesBuildsTheStageAndCountsDownIntoPlay()
        {
            GameHost.ToSelect();
            GameHost.SelectPage(2);
            GameHost.Push(PadInput.A);
            // The A press goes straight into the leaf wipe, and the stage is built while it plays,
            // so CountDown is expected within 600 frames.
            Assert.Equal(MenuState.LeafInAnimeGame, GameHost.Menu);
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.CountDown, 600));
            GameHost.Do(() =>
            {
                Assert.Equal(StageID.Stage001, Stage.GetInstance().NowStageID);
                Assert.Equal(7, Run.Parts.Count);   // the frame and kantan1.xml's six parts
                string[] bgm = { "akatsuki-japan", "izuru", "enishi-japan", "193" };
                // BackNumber indexes the four cue names: a back number of 2, for example, expects
                // "enishi-japan".
                Assert.Equal(bgm[(int)StageSelect.GetInstance().BackNumber], Run.Bgm);
                // During the countdown the stage timer has not started yet.
                Assert.False(Run.Started(StageTime.GetInstance()));
            });
            int frames = 0;
            // The first condition is always true, so frames counts how many frames it takes to
            // reach Game; the next line requires 170 to 190 of them.
            Assert.True(GameHost.Until(() => ++frames > 0 && Run.Now == State.Game, 400));
            Assert.InRange(frames, 170, 190);
            // Entering Game starts the stage timer, the ghost and the input recorder together.
            GameHost.Do(() => Assert.True(Run.Started(StageTime.GetInstance()) && Run.Started(Ghost.GetInstance()) && Run.Started(InputRecord.GetInstance())));
        }

        [Fact]
        public void J07_StickRunsAJumpsHigherWhenHeldStickDownDropsAAgainOpensTheParachute()
        {
            GameHost.ToSelect();
            GameHost.EnterStage(2);
            // The start x is kept so that 15 frames of the stick held right must carry the player
            // more than 30 to the right.
            float x = Run.Pos.X;
            VirtualPad.SetStick(PadSide.Left, 1, 0);
            GameHost.Frames(15);
            VirtualPad.SetStick(PadSide.Left, 0, 0);
            Assert.True(Run.Pos.X > x + 30);
            // Each Jump waits until it lands, so the second jump starts from the floor; holding A
            // for 60 frames must gain more than 40 over holding it for 2.
            Assert.True(Run.Jump(60) > Run.Jump(2) + 40);

            VirtualPad.Press(PadInput.A);
            GameHost.Frames(25);
            VirtualPad.Release(PadInput.A);
            Assert.True(GameHost.Until(() => Run.Af.IsFall, 60));
            // A second press while falling opens the parachute: slow fall, the "hiraku" cue, and a
            // jump speed held at -2.
            VirtualPad.Press(PadInput.A);
            Assert.True(GameHost.Until(() => Run.Af.IsSlowFall && Run.Playing("hiraku"), 10));
            Assert.Equal(-2f, GameHost.Call(() => Run.Speed));
            VirtualPad.Release(PadInput.A);
            Assert.True(GameHost.Until(() => !Run.Af.IsSlowFall && Run.Playing("tojiru2"), 10));
            // With the parachute closed, holding the stick down must bring the jump speed to -10
            // within 10 frames.
            VirtualPad.SetStick(PadSide.Left, 0, -1);
            Assert.True(GameHost.Until(() => Run.Speed == -10f, 10));
            Assert.True(GameHost.Until(() => Run.Af.IsLanding && Run.Playing("land"), 60));

            // A clip changed to, after a sub-range or from an end callback, starts from its own start.
            GameHost.Do(() =>
            {
                var anima = new MyAnimaControl();
                // A separate MyAnimaControl on the Chara model gives two controllers to switch
                // between.
                anima.Initialize(GameHost.Game, ModelManage.GetObject().GetModel(ModelName.Chara));
                var first = anima.GetAnimationController(GameHost.Game, 0);
                var next = anima.GetAnimationController(GameHost.Game, 0);
                anima.ChangeAnimation(first);
                anima.SetAnimationUseTime(1000, 2000);
                next.IsLooping = true;
                anima.ChangeAnimation(next);
                // After first was limited to 1000 to 2000, changing to the looping next and
                // running past its duration must still leave next at 0.
                anima.SetElapsedTime(next.Duration + 100);
                Assert.Equal(0, next.ElapsedTime);
                anima.ChangeAnimation(first);
                // The end callback switches to next once first runs past its end, and next must
                // again read 0.
                anima.SetEndAnimaFunc(a => a.ChangeAnimation(next));
                anima.SetElapsedTime(first.Duration + 100);
                Assert.Equal(0, next.ElapsedTime);
            });
        }

        [Fact]
        public void J08_TheSlopeTurnsGravityAndViewAndAWallIsClungToAndKickedOff()
        {
            Run.Enter(4);
            // Within 300 frames on page 4, the slope's angle nears 30 while the player's up vector
            // and the camera's up both tilt toward negative X.
            Assert.True(Run.Play(300, () => Math.Abs(Slope.GetInstance().GetAngle2() - 30) < 0.5f && Run.Af.UpVector.X < -0.45f && GameCamera.GetInstance().Up.X < -0.3f));
            Assert.True(Run.Play(300, () => Run.Af.IsLanding && Slope.GetInstance().GetAngle2() == 0 && Run.Pos.Y > 140));

            // A is held over game frames 105 to 118 and 124 to 167, the ranges that Run.Play takes
            // in pairs.
            Run.Enter(6);
            bool clung = false, kicked = false;
            Assert.True(Run.Play(400, () =>
            {
                // kicked is tested before clung is updated, so a jump with negative move speed
                // counts only on a frame after the wall was clung to.
                kicked |= clung && Run.Af.IsJump && Run.Af.MoveSpeed < 0;
                clung |= Run.Af.IsWall;
                return Run.Af.IsLanding && Run.Pos.X > 30;
            }, 105, 119, 124, 168));
            Assert.True(clung && kicked);
        }

        [Fact]
        public void J09_EachCoinChimesAndCountsDownAndTheLastStopsTheTimerAndClears()
        {
            // Clearing the stage saves records, so they are kept here and restored in finally
            // after returning to the select screen.
            Action restore = Run.KeepRecords();
            try
            {
                Run.Enter(2);
                var seen = new List<string>();
                Assert.True(Run.Play(400, () =>
                {
                    int k = (int)GameHost.Private(StageTime.GetInstance(), "kNum");
                    // One entry is added as k reaches each new count: with 0 entries when k is 2,
                    // with 1 when k is 1, and with 2 when k is 0.
                    if (seen.Count == 3 - k - 1)
                    {
                        seen.Add(k + " " + Run.Playing("chari") + " " + Run.Started(StageTime.GetInstance()));
                    }
                    return k == 0;
                }));
                // Every coin plays "chari", but only the last one stops the timer.
                Assert.Equal(new[] { "2 True True", "1 True True", "0 True False" }, seen);
                string time = Run.Time;
                Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Clear, 600));
                Assert.Equal(State.Clear, Run.Now);
                // The time read at the last coin must still show on the clear screen.
                Assert.Equal(time, Run.Time);
            }
            finally
            {
                GameHost.ToSelect();
                restore();
            }
        }

        [Fact]
        public void J10_TouchingTheCheckpointLightsItAndMakesItTheRespawnPoint()
        {
            Run.Enter(5);
            // lit holds when the checkpoint part's first texture matches CheckOn or CheckOff,
            // whichever IsCheck selects.
            Func<bool> lit = () => ((BasicEffect)ModelManage.GetObject().GetModel(Run.Parts.First(p => p.IsCheckPoint).UseModel).Meshes[0].Effects[0]).Texture
                == TextureManage.GetInstance().GetTexture(Stage.GetInstance().IsCheck ? TextureName.CheckOn : TextureName.CheckOff);
            Assert.True(GameHost.Call(lit) && !Stage.GetInstance().IsCheck);
            Assert.True(Run.Play(200, () => Stage.GetInstance().IsCheck));
            // Two frames let the texture change show before lit is checked again.
            GameHost.Frames(2);
            Assert.True(GameHost.Call(lit));
            Assert.True(Run.Play(200, () => Run.Af.IsRestart));
            Assert.True(GameHost.Until(() => Run.Af.RestartState == 1, 100));
            // After the restart, the player must stand at the expected respawn point and not at
            // the start.
            Assert.Equal(new Vector3(-160, 25, 0), Run.Pos);
        }

        [Fact]
        public void J11_ASpikeOrLeavingTheCircleRestartsAtTheStartWhileTheTimerRuns()
        {
            Run.Enter(3);
            Assert.True(Run.Play(300, () => Run.Af.IsRestart));
            // The time at the restart must have grown by more than 100 once the restart ends, so
            // the timer keeps running through it.
            int time = int.Parse(Run.Time);
            Assert.True(GameHost.Until(() => Run.Af.RestartState == 1, 100));
            Assert.Equal(new Vector3(-480, 25, 0), Run.Pos);
            Assert.True(GameHost.Until(() => !Run.Af.IsRestart, 200));
            Assert.True(int.Parse(Run.Time) > time + 100);

            // Holding the stick left runs off the stage; the restart comes only after the player
            // is more than 900 from the origin.
            VirtualPad.SetStick(PadSide.Left, -1, 0);
            Assert.True(GameHost.Until(() => Run.Af.IsRestart, 400));
            Assert.True(Run.Pos.Length() > 900);
            Assert.True(GameHost.Until(() => Run.Af.RestartState == 1, 100));
            Assert.Equal(new Vector3(-480, 25, 0), Run.Pos);
        }

        [Fact]
        public void J12_TheTenthMinuteEndsTheRunOnTheGameOverScreen()
        {
            GameHost.ToSelect();
            GameHost.EnterStage(2);
            StageTime st = StageTime.GetInstance();
            // Setting 8:59 with count at 0.99 makes the next tick roll over to 9 minutes.
            GameHost.Do(() => { Run.Set(st, "min", (byte)8); Run.Set(st, "sec", (byte)59); Run.Set(st, "count", 0.99); });
            Assert.True(GameHost.Until(() => (byte)GameHost.Private(st, "min") == 9, 10));
            // Setting 58 seconds with count at 0.99 again brings the end of the tenth minute
            // close.
            GameHost.Do(() => { Run.Set(st, "sec", (byte)58); Run.Set(st, "count", 0.99); });
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Miss, 400));
            Assert.Equal(State.Miss, Run.Now);
            // At the limit the time shown is "95999", and the "kashiwagi" cue replaces the stage
            // music.
            Assert.Equal("95999", Run.Time);
            Assert.Equal("kashiwagi", Run.Bgm);
        }

        [Fact]
        public void R_StageReaderTakesFrameAndStartFirstCarriesValuesOverAndAddsOnSP()
        {
            GameHost.ToSelect();
            string file = Path.Combine("Content", "Stage", "readerProbe.xml");
            // The probe file is written into the stage folder, since CreateStage reads stages by
            // name from there.
            File.WriteAllText(file, "<Stage><Start><N>3</N><PX>-100</PX><PY>40</PY></Start>"
                + "<Part><N>8</N><PX>10</PX><PY>-20</PY><SX>150</SX><SY>50</SY><R>30</R><A>1</A><SP>5</SP></Part>"
                + "<Part><N>77</N><PX>200</PX><SP>0</SP></Part><Part><N>9</N><PX>0</PX></Part></Stage>");
            // The current stage id is kept so that finally can rebuild it after the probe stage
            // replaces it.
            StageID id = Stage.GetInstance().NowStageID;
            try
            {
                GameHost.Do(() =>
                {
                    Ninja360.CreateStage.Create("readerProbe");
                    List<PartsBase> p = Run.Parts;
                    Assert.Equal(3, p.Count);
                    Assert.Equal((ModelName)(8 + 3), p[0].UseModel);
                    Assert.Equal((new Vector3(-100, 40, 0), new Vector3(-100, 40, 0)), ((Vector3)GameHost.Private(Stage.GetInstance(), "sPos"), Player.GetInstance().Position));
                    // SX 150 and SY 50 become a scale of 1.5 and 0.5 with a z of 0.1, R becomes
                    // RotZ, and A of 1 becomes Rotate.
                    Assert.Equal((new Vector3(10, -20, 0), new Vector3(1.5f, 0.5f, 0.1f), 30f, PartsActionType.Rotate), (p[1].Position, p[1].Scale, p[1].RotZ, p[1].ActionType));
                    // The part with N 77 and SP 0 is an item; it takes PX 200 but keeps the
                    // previous part's PY of -20 and its scale.
                    Assert.Equal((true, new Vector3(200, -20, 0), p[1].Scale), (p[2].IsItem, p[2].Position, p[2].Scale));
                });
            }
            finally
            {
                File.Delete(file);
                GameHost.Do(() => Stage.GetInstance().CreateStage(id));
                GameHost.Until(() => !Stage.GetInstance().IsCreate, 600);
            }
        }

        [Fact]
        public void R_RayFromAboveHitsAStagePartsTopFaceWithItsTurnedNormal()
        {
            GameHost.ToSelect();
            GameHost.SelectPage(4);
            GameHost.Do(() =>
            {
                // hrt2.xml's part 2: the 30 degree board, its top 86.9 high at x = 0
                PartsBase p = Run.Parts[2];
                Vector3 n;
                // The ray starts at a height of 200, so it hits the top at 86.9 after about 200 -
                // 86.9 = 113.1.
                Assert.InRange(MyRay.GetIsHitRay(new Vector3(0, 200, 0), Vector3.Down, out n, p.ComputeMatrix(), p.RotZ, p.CollisionModel).Value, 112.6f, 113.6f);
                // An up normal turned 30 degrees has an X of about -0.5.
                Assert.InRange(n.X, -0.51f, -0.49f);
                // At x = -400 the ray misses the board and returns null.
                Assert.Null(MyRay.GetIsHitRay(new Vector3(-400, 200, 0), Vector3.Down, out n, p.ComputeMatrix(), p.RotZ, p.CollisionModel));
            });
        }

        [Fact]
        public void R_ASurfaceAboveFacingUpIsClimbedOntoNotTreatedAsARoof()
        {
            // Inside the 30 degree board of stage 3, in the air: the ray up meets the board's top
            // face (30 degrees from up) 11 above, the ray down its bottom face 35 below.
            GameHost.ToSelect();
            GameHost.EnterStage(4);
            GameHost.Do(() =>
            {
                Player.GetInstance().Position = new Vector3(0, 76, 0);
                Run.Set(Run.Af, "flag", (ushort)128);   // falling, nothing else
                Run.Set(Run.Af, "jumpSpeed", 0f);
            });
            // Landing within five frames without a restart, with y above 100, shows the player was
            // put on the top face rather than stopped under a roof.
            Assert.True(GameHost.Until(() => Run.Af.IsLanding && !Run.Af.IsRestart, 5));
            Assert.True(Run.Pos.Y > 100);
        }

        [Fact]
        public void R_Ita12UsesItsOwnCollisionModel()
        {
            Assert.Equal(ModelName.Ita12_Collision, GameHost.Call(() => new PartsNormal(PartsNormalID.Ita12).CollisionModel));
        }

        [Fact]
        public void R_LeafWipeRerollsTheCellOfEachLeafItStarts()
        {
            GameHost.ToSelect();
            GameHost.Do(() =>
            {
                Leaf leaf = Leaf.GetInstance();
                var tex = (MyTexture2D[])GameHost.Private(leaf, "tex");
                try
                {
                    // A StartX of 1 is not a multiple of 340, so any leaf whose cell is rolled
                    // again stands out.
                    Array.ForEach(tex, t => t.StartX = 1);
                    leaf.ResetIn();
                    leaf.UpdateIn();
                    leaf.UpdateIn();   // the second call starts five leaves
                    var started = (List<byte>)GameHost.Private(leaf, "orderList");
                    Assert.Equal(5, started.Count);
                    // Each started leaf's StartX must be a multiple of 340, showing its cell was
                    // rolled again.
                    Assert.All(started, i => Assert.Equal(0, tex[i].StartX % 340));
                }
                finally
                {
                    leaf.ResetIn();   // a leaf's cell is rolled again when a wipe starts it
                }
            });
        }

        // Helpers, nested so that their names cannot clash with other files'.
        static class Run
        {
            /// <summary>
            /// Af is read directly, without GameHost.Call, so it is meant for use inside
            /// game-thread callbacks such as Until conditions.
            /// </summary>
            internal static ActionFacade Af { get { return Player.GetInstance().ActionFacade; } }
            internal static Vector3 Pos { get { return GameHost.Call(() => Player.GetInstance().Position); } }
            internal static State Now { get { return GameHost.Call(() => GameState.GetInstance().NowState); } }
            internal static string Time { get { return GameHost.Call(() => StageTime.GetInstance().GetTime()); } }
            internal static string Bgm { get { return GameHost.Call(() => ((Cue)GameHost.Private(Sound.GetObject(), "cue")).Name); } }
            internal static float Speed { get { return (float)GameHost.Private(Af, "jumpSpeed"); } }
            internal static List<PartsBase> Parts { get { return (List<PartsBase>)GameHost.Private(Stage.GetInstance(), "objList"); } }

            internal static bool Started(object recorder)
            {
                return (bool)GameHost.Private(recorder, "isStart");
            }

            internal static void Set(object owner, string field, object value)
            {
                // GetField only finds fields declared on the runtime type itself, not private
                // fields of base classes.
                owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
            }

            /// <summary>Whether an XACT cue of this name is playing (game thread).</summary>
            internal static bool Playing(string cue)
            {
                object engine = GameHost.Private(Sound.GetObject(), "audioEngine");
                // Reads the audio engine's private ActiveCues list and matches on cue name.
                return ((List<Cue>)GameHost.Private(engine, "ActiveCues")).Any(c => c.Name == cue);
            }

            /// <summary>Starts the page's stage with the left stick held right from the countdown on.</summary>
            internal static void Enter(int page)
            {
                GameHost.ToSelect();
                GameHost.SelectPage(page);
                GameHost.Push(PadInput.A);
                Assert.True(GameHost.Until(() => Now == State.CountDown, 600));
                // The stick is set only once CountDown is reached, so it is held from the
                // countdown into play.
                VirtualPad.SetStick(PadSide.Left, 1, 0);
                Assert.True(GameHost.Until(() => Now == State.Game, 400));
            }

            /// <summary>Plays until done holds or max frames pass, A down over game frames [a0, a1), [a2, a3)...</summary>
            internal static bool Play(int max, Func<bool> done, params int[] a)
            {
                return GameHost.Until(() =>
                {
                    // The queue count plus one is the frame that will read the pad state set now.
                    int next = InputRecord.GetInstance().GetRecQueCount() + 1;   // the frame that reads the pad as set now
                    // Pairs in a give half-open ranges, and an odd last value is ignored:
                    // Play(400, done, 105, 119) holds A on frames 105 to 118 only.
                    if (Enumerable.Range(0, a.Length / 2).Any(i => next >= a[2 * i] && next < a[2 * i + 1])) VirtualPad.Press(PadInput.A); else VirtualPad.Release(PadInput.A);
                    return done();
                }, max);
            }

            /// <summary>Jumps from the floor holding A for the given frames; returns the height gained.</summary>
            internal static float Jump(int hold)
            {
                float y = Pos.Y, top = y;
                int n = 0;
                VirtualPad.Press(PadInput.A);
                Assert.True(GameHost.Until(() =>
                {
                    if (++n == hold) VirtualPad.Release(PadInput.A);
                    top = Math.Max(top, Pos.Y);
                    // Requiring n > 3 keeps the landing flag from before take-off from ending the
                    // loop at once.
                    return n > 3 && Af.IsLanding;
                }, 200));
                // A is released again in case it landed before reaching hold, then three frames
                // let the landing settle.
                VirtualPad.Release(PadInput.A);
                GameHost.Frames(3);
                return top - y;
            }

            /// <summary>Keeps the clear records and the save folder; the action returned puts them back.</summary>
            internal static Action KeepRecords()
            {
                // These are the live arrays; clones are kept so that restoring can copy back into
                // the same arrays.
                var clear = (byte[])GameHost.Private(ClearState.GetInstance(), "clear");
                var times = (string[])GameHost.Private(ClearTimeManage.GetInstance(), "clearTime");
                var clearKept = (byte[])clear.Clone();
                var timesKept = (string[])times.Clone();
                // Every file under the storage root is read into memory, keyed by path.
                var files = Directory.GetFiles(GameHost.StorageRoot, "*", SearchOption.AllDirectories).ToDictionary(f => f, File.ReadAllBytes);
                return () =>
                {
                    // Any save in progress must finish first, or it could overwrite the restored
                    // files.
                    GameHost.Until(() => !GameMain.GetInstance().IsSave, 600);
                    GameHost.Do(() =>
                    {
                        clearKept.CopyTo(clear, 0);
                        timesKept.CopyTo(times, 0);
                        // After the arrays are copied back, the select screen's times and rank
                        // total are rebuilt from them.
                        StageSelect.GetInstance().SetTime();
                        StageSelect.GetInstance().SetRankTotal();
                    });
                    // Files that did not exist when the records were kept are deleted, then every
                    // kept file is rewritten.
                    Directory.GetFiles(GameHost.StorageRoot, "*", SearchOption.AllDirectories).Where(f => !files.ContainsKey(f)).ToList().ForEach(File.Delete);
                    files.ToList().ForEach(f => File.WriteAllBytes(f.Key, f.Value));
                };
            }
        }
    }
}
