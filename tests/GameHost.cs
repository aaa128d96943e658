using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using GamepadHook;
using Microsoft.Xna.Framework;
using Ninja360;

namespace Tests
{
    /// <summary>
    /// Runs the one Game1 of this test process on its own thread, as Program.Main does (new
    /// Game1(), Run()), with the gamepad stand-in hooked in, and lets tests run code on the game
    /// thread between frames and feed the pad. MonoGame allows one game a process, so every test
    /// shares it.
    /// </summary>
    static class GameHost
    {
        static Game1 game;
        static Exception failure;
        static long frame;
        static Thread gameThread;
        static readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        static readonly object gate = new object();

        public static string StorageRoot { get; private set; }

        public static void Start()
        {
            if (game != null)
            {
                return;
            }
            StorageRoot = Path.Combine(Path.GetTempPath(), "platformer-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(StorageRoot);
            Environment.SetEnvironmentVariable("STORAGE_ROOT", StorageRoot);
            StartupHook.Initialize();

            var created = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                try
                {
                    game = new Game1();
                    game.IsFixedTimeStep = false;
                    game.Components.Add(new Driver(game));
                    created.Set();
                    game.Run();
                }
                catch (Exception e)
                {
                    failure = e;
                    created.Set();
                }
            });
            thread.IsBackground = true;
            gameThread = thread;
            thread.Start();
            created.Wait();
            Frames(2);
        }

        public static Game1 Game { get { return game; } }

        /// <summary>Waits for n more frames of the game.</summary>
        public static void Frames(int n)
        {
            long until;
            lock (gate)
            {
                until = frame + n;
            }
            Wait(() => frame >= until, n * 1000 + 30000);
        }

        /// <summary>Runs f on the game thread before the next frame's update and returns its value.</summary>
        public static T Call<T>(Func<T> f)
        {
            if (Thread.CurrentThread == gameThread)
            {
                return f();
            }
            T result = default(T);
            Exception thrown = null;
            bool done = false;
            work.Enqueue(() =>
            {
                try { result = f(); }
                catch (Exception e) { thrown = e; }
                done = true;
            });
            Wait(() => done, 60000);
            if (thrown != null)
            {
                throw new Exception("on the game thread", thrown);
            }
            return result;
        }

        public static void Do(Action a)
        {
            Call(() => { a(); return 0; });
        }

        /// <summary>Checks cond on the game thread each frame until it holds; false after maxFrames.</summary>
        public static bool Until(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (Call(cond))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Presses and releases a pad button, held long enough for the game's edge checks.</summary>
        public static void Push(PadInput button)
        {
            VirtualPad.Press(button);
            Frames(3);
            VirtualPad.Release(button);
            Frames(3);
        }

        /// <summary>
        /// Brings the game back to the stage select from wherever an earlier test left it, the way
        /// a player would: Start on the title, pause and back in play, A on the clear and
        /// game-over screens, B on the exit box.
        /// </summary>
        public static void ToSelect()
        {
            VirtualPad.ReleaseAll();
            for (int i = 0; i < 200; i++)
            {
                MenuState m = Menu;
                State s = Call(() => GameState.GetInstance().NowState);
                if (m == MenuState.StageSelect && s == State.Title)
                {
                    if (!(bool)Call(() => PrivateProperty(StageSelect.GetInstance(), "IsEnd")))
                    {
                        Until(() => !Stage.GetInstance().IsCreate, 600);
                        return;
                    }
                    Push(PadInput.B);
                }
                else if (m == MenuState.Title)
                {
                    Push(PadInput.Start);
                }
                else if (m == MenuState.Pause)
                {
                    Push(PadInput.DPadDown);
                    Push(PadInput.A);
                }
                else if ((s == State.Game || s == State.Tutorial) && (m == MenuState.Game || m == MenuState.Tutorial || m == MenuState.CountDown))
                {
                    Push(PadInput.Start);
                }
                else if (m == MenuState.Clear || m == MenuState.Miss)
                {
                    Push(PadInput.A);
                }
                else
                {
                    Frames(10);
                }
            }
            throw new TimeoutException("could not get back to the stage select");
        }

        /// <summary>The select's page: 0 tutorial, 1 technique, 2..100 Stage001..099.</summary>
        public static int Page
        {
            get { return Call(() => (int)Private(StageSelect.GetInstance(), "stage")); }
        }

        /// <summary>Moves the select to a page with RB and Right, as a player does, and waits for its preview.</summary>
        public static void SelectPage(int page)
        {
            while (Page != page)
            {
                int ahead = (page - Page + 101) % 101;
                Push(ahead >= 5 ? PadInput.RightShoulder : PadInput.DPadRight);
            }
            Until(() => !Stage.GetInstance().IsCreate, 600);
        }

        /// <summary>Starts the page's stage with A and waits until play begins after the countdown.</summary>
        public static void EnterStage(int page)
        {
            ToSelect();
            SelectPage(page);
            Push(PadInput.A);
            if (!Until(() => GameState.GetInstance().NowState == State.Game, 1200))
            {
                throw new TimeoutException("the stage did not start");
            }
        }

        public static object PrivateProperty(object owner, string property)
        {
            return owner.GetType().GetProperty(property, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static MenuState Menu
        {
            get { return Call(() => (MenuState)Private(MenuFacade.GetInstance(), "state")); }
        }

        /// <summary>Reads a private field of one of the game's objects.</summary>
        public static object Private(object owner, string field)
        {
            return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
        }

        static void Wait(Func<bool> cond, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            lock (gate)
            {
                while (!cond())
                {
                    if (failure != null)
                    {
                        throw new Exception("the game stopped", failure);
                    }
                    if (DateTime.Now > end)
                    {
                        throw new TimeoutException("the game did not get there");
                    }
                    Monitor.Wait(gate, 100);
                }
            }
        }

        class Driver : GameComponent
        {
            public Driver(Game g) : base(g) { }

            public override void Update(GameTime gameTime)
            {
                Action a;
                while (work.TryDequeue(out a))
                {
                    a();
                }
                lock (gate)
                {
                    frame++;
                    Monitor.PulseAll(gate);
                }
            }
        }
    }
}

namespace Tests
{
    /// <summary>
    /// Runs the game tests by method name, so that the exit test (named to sort last) ends the
    /// shared game only after every other test.
    /// </summary>
    public class ByName : Xunit.Sdk.ITestCaseOrderer
    {
        public System.Collections.Generic.IEnumerable<T> OrderTestCases<T>(System.Collections.Generic.IEnumerable<T> testCases) where T : Xunit.Abstractions.ITestCase
        {
            return System.Linq.Enumerable.OrderBy(testCases, t => t.TestMethod.Method.Name, System.StringComparer.Ordinal);
        }
    }
}
