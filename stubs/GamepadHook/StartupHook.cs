// Stand-in for a real gamepad (this machine has none): a .NET startup hook, loaded with
// DOTNET_STARTUP_HOOKS=<path to GamepadHook.dll>, that attaches an SDL2 virtual game controller
// inside the game's own process, so MonoGame's GamePad.GetState(PlayerIndex.One) reads it and the
// game's code is untouched. The keyboard table and the test calls are in VirtualPad.cs.
//
// How it works:
// - When MonoGame's assembly loads, a background thread starts. For each new Game instance
//   (MonoGame's internal Game.Instance) it waits until SDL's game controller subsystem is up (the
//   Game constructor starts it) and attaches the controller, unless one is still attached (SDL_Quit,
//   run by Game.Dispose, removes it). MonoGame opens it when its own loop pumps the device-added
//   event.
// - SDL is called through the library MonoGame loaded (found by its soname), never another copy.
// - SDL calls the controller's Update callback on the game thread in every event pump, before
//   MonoGame reads the pad. It sets buttons and axes from SDL's keyboard state and the test state,
//   and SDL applies them in the same pump.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using GamepadHook;

public static class StartupHook
{
    const string Sdl = "libSDL2-2.0.so.0";
    const uint SdlInitGameController = 0x2000;
    const int RtldNow = 2, RtldNoload = 4;

    static int started;
    static IntPtr sdlHandle;
    static volatile IntPtr joystick;
    static readonly UpdateCallback update = OnUpdate;
    static readonly byte[] buttons = new byte[15];
    static readonly short[] axes = new short[6];

    /// <summary>Called by the runtime before Main; a test may call it too (only the first call counts).</summary>
    public static void Initialize()
    {
        AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => Start(e.LoadedAssembly);
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Start(assembly);
        }
    }

    static void Start(Assembly monoGame)
    {
        if (monoGame.GetName().Name != "MonoGame.Framework" || Interlocked.Exchange(ref started, 1) != 0)
        {
            return;
        }
        NativeLibrary.SetDllImportResolver(typeof(StartupHook).Assembly,
            (name, assembly, path) => name == Sdl ? sdlHandle : IntPtr.Zero);
        PropertyInfo instance = monoGame.GetType("Microsoft.Xna.Framework.Game")
            .GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static);
        new Thread(() => Watch(instance)) { IsBackground = true, Name = "GamepadHook" }.Start();
    }

    static void Watch(PropertyInfo instance)
    {
        object lastGame = null;
        while (true)
        {
            Thread.Sleep(5);
            object game = instance.GetValue(null);
            if (game == null || game == lastGame)
            {
                continue;
            }
            if (sdlHandle == IntPtr.Zero)
            {
                sdlHandle = dlopen(Sdl, RtldNow | RtldNoload);
            }
            if (sdlHandle == IntPtr.Zero || SDL_WasInit(SdlInitGameController) == 0)
            {
                continue;
            }
            lastGame = game;
            if (!HasVirtualPad())
            {
                Attach();
            }
        }
    }

    static bool HasVirtualPad()
    {
        for (int i = 0; i < SDL_NumJoysticks(); i++)
        {
            if (SDL_JoystickIsVirtual(i) != 0)
            {
                return true;
            }
        }
        return false;
    }

    static void Attach()
    {
        joystick = IntPtr.Zero;
        VirtualJoystickDesc desc = new VirtualJoystickDesc
        {
            Version = 1,
            Type = 1, // SDL_JOYSTICK_TYPE_GAMECONTROLLER
            Naxes = 6,
            Nbuttons = 15,
            Update = Marshal.GetFunctionPointerForDelegate(update)
        };
        int index = SDL_JoystickAttachVirtualEx(ref desc);
        if (index < 0)
        {
            Console.Error.WriteLine("GamepadHook: " + Marshal.PtrToStringUTF8(SDL_GetError()));
            return;
        }
        joystick = SDL_JoystickOpen(index);
    }

    // On the game thread, inside SDL's joystick update (joysticks locked).
    static void OnUpdate(IntPtr userdata)
    {
        IntPtr stick = joystick;
        if (stick == IntPtr.Zero)
        {
            return;
        }
        VirtualPad.Read(SDL_GetKeyboardState(IntPtr.Zero), buttons, axes);
        for (int i = 0; i < buttons.Length; i++)
        {
            SDL_JoystickSetVirtualButton(stick, i, buttons[i]);
        }
        for (int i = 0; i < axes.Length; i++)
        {
            SDL_JoystickSetVirtualAxis(stick, i, axes[i]);
        }
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void UpdateCallback(IntPtr userdata);

    // SDL_VirtualJoystickDesc, SDL_VIRTUAL_JOYSTICK_DESC_VERSION 1.
    [StructLayout(LayoutKind.Sequential)]
    struct VirtualJoystickDesc
    {
        public ushort Version, Type, Naxes, Nbuttons, Nhats, VendorId, ProductId, Padding;
        public uint ButtonMask, AxisMask;
        public IntPtr Name, Userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLed, SendEffect;
    }

    [DllImport("libc.so.6")]
    static extern IntPtr dlopen(string file, int mode);

    [DllImport(Sdl)]
    static extern uint SDL_WasInit(uint flags);

    [DllImport(Sdl)]
    static extern int SDL_NumJoysticks();

    [DllImport(Sdl)]
    static extern int SDL_JoystickIsVirtual(int deviceIndex);

    [DllImport(Sdl)]
    static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);

    [DllImport(Sdl)]
    static extern IntPtr SDL_JoystickOpen(int deviceIndex);

    [DllImport(Sdl)]
    static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

    [DllImport(Sdl)]
    static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

    [DllImport(Sdl)]
    static extern IntPtr SDL_GetKeyboardState(IntPtr numkeys);

    [DllImport(Sdl)]
    static extern IntPtr SDL_GetError();
}
