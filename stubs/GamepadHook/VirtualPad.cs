// Stand-in for a real gamepad (this machine has none): the state of the virtual controller that
// StartupHook attaches, made of the keyboard and of the calls tests make here.
//
// Keyboard table (SDL scancodes, so keys by their US-layout position; held = pressed, full tilt):
//   A = Z            B = X            X = C            Y = V
//   Start = Enter    Back = Backspace Guide = Home
//   LeftShoulder = Q RightShoulder = E
//   LeftTrigger = 1  RightTrigger = 3
//   Left stick  = W up, A left, S down, D right;  LeftStick (click) = F
//   Right stick = I up, J left, K down, L right;  RightStick (click) = H
//   D-pad = arrow keys
//
// Buttons: keyboard OR test. Sticks and triggers: a value a test has set wins over the keyboard
// until ReleaseAll.
using System;
using System.Runtime.InteropServices;

namespace GamepadHook
{
    /// <summary>The controller's buttons, in SDL's game controller button order.</summary>
    public enum PadInput
    {
        A, B, X, Y, Back, Guide, Start, LeftStick, RightStick, LeftShoulder, RightShoulder,
        DPadUp, DPadDown, DPadLeft, DPadRight
    }

    /// <summary>Which stick or trigger.</summary>
    public enum PadSide
    {
        Left, Right
    }

    /// <summary>
    /// Test calls for the virtual controller; safe from any thread. A change reaches
    /// GamePad.GetState at the next SDL event pump (the next frame of Game.Run).
    /// </summary>
    public static class VirtualPad
    {
        // Scancodes for each PadInput, in enum order.
        static readonly int[] ButtonKeys = { 29, 27, 6, 25, 42, 74, 40, 9, 11, 20, 8, 82, 81, 80, 79 };

        // Scancodes for left stick up, left, down, right, then the same for the right stick.
        static readonly int[] StickKeys = { 26, 4, 22, 7, 12, 13, 14, 15 };

        // Scancodes for the left and right trigger.
        static readonly int[] TriggerKeys = { 30, 32 };

        static readonly object Sync = new object();
        static readonly bool[] pressed = new bool[15];

        // SDL axis values set by tests (LeftX, LeftY, RightX, RightY, LeftTrigger, RightTrigger).
        static readonly short?[] axes = new short?[6];

        public static void Press(PadInput button)
        {
            lock (Sync)
            {
                pressed[(int)button] = true;
            }
        }

        public static void Release(PadInput button)
        {
            lock (Sync)
            {
                pressed[(int)button] = false;
            }
        }

        /// <summary>Sets a stick; x and y in -1..1, y up positive (as ThumbSticks reads).</summary>
        public static void SetStick(PadSide stick, float x, float y)
        {
            lock (Sync)
            {
                axes[(int)stick * 2] = StickAxis(x);
                axes[(int)stick * 2 + 1] = StickAxis(-y);
            }
        }

        /// <summary>Sets a trigger; value 0 (released) .. 1 (pulled).</summary>
        public static void SetTrigger(PadSide trigger, float value)
        {
            lock (Sync)
            {
                axes[4 + (int)trigger] = TriggerAxis(value);
            }
        }

        /// <summary>Releases every button and gives sticks and triggers back to the keyboard.</summary>
        public static void ReleaseAll()
        {
            lock (Sync)
            {
                Array.Clear(pressed);
                Array.Clear(axes);
            }
        }

        /// <summary>
        /// Combines the keyboard (SDL_GetKeyboardState's array) with the test state into SDL
        /// button values (0/1) and axis values.
        /// </summary>
        internal static void Read(IntPtr keys, byte[] buttonsOut, short[] axesOut)
        {
            lock (Sync)
            {
                for (int i = 0; i < buttonsOut.Length; i++)
                {
                    buttonsOut[i] = (byte)(pressed[i] || Key(keys, ButtonKeys[i]) ? 1 : 0);
                }
                for (int s = 0; s < 2; s++)
                {
                    int up = Key(keys, StickKeys[s * 4]) ? 1 : 0;
                    int left = Key(keys, StickKeys[s * 4 + 1]) ? 1 : 0;
                    int down = Key(keys, StickKeys[s * 4 + 2]) ? 1 : 0;
                    int right = Key(keys, StickKeys[s * 4 + 3]) ? 1 : 0;
                    axesOut[s * 2] = axes[s * 2] ?? StickAxis(right - left);
                    axesOut[s * 2 + 1] = axes[s * 2 + 1] ?? StickAxis(down - up);
                }
                for (int t = 0; t < 2; t++)
                {
                    axesOut[4 + t] = axes[4 + t] ?? TriggerAxis(Key(keys, TriggerKeys[t]) ? 1 : 0);
                }
            }
        }

        static bool Key(IntPtr keys, int scancode)
        {
            return keys != IntPtr.Zero && Marshal.ReadByte(keys, scancode) != 0;
        }

        // -1..1 to SDL's -32768..32767 (SDL's y axis points down).
        static short StickAxis(float v)
        {
            v = Math.Clamp(v, -1f, 1f);
            return (short)Math.Round(v < 0 ? v * 32768f : v * 32767f);
        }

        // 0..1 to SDL's -32768 (released) .. 32767 (pulled).
        static short TriggerAxis(float v)
        {
            v = Math.Clamp(v, 0f, 1f);
            return (short)Math.Round(-32768f + v * 65535f);
        }
    }
}
