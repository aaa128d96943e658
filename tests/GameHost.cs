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

        public static MenuState Menu
        {
            get { return (MenuState)Private(MenuFacade.GetInstance(), "state"); }
        }

        /// <summary>Reads a private field of one of the game's objects.</summary>
        public static object Private(object owner, string field)
        {
            return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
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
