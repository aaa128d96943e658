/*
 * Wraps one XNA GamePad and turns each poll into button edges, analog levels and per-direction
 * stick events for both thumbsticks. Update must run once per frame. It moves the current state
 * into the previous one and polls the pad again. Then, for each of eight stick directions (either
 * axis past +0.5 or -0.5), it sets an enter flag on the first frame and a repeat pulse after an
 * initial hold and at a shorter interval afterwards. These events are kept as bits in keepFlag,
 * inputFlag and enterFlag, with one frame counter per direction in nTime. Update also counts down
 * the vibration timer that SetVibration starts and stops the motors when it expires.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class MyGamePad
    {
        /// <summary>
        /// One claim flag per PlayerIndex, shared by all instances. The constructor sets the flag
        /// for its index, or returns early if it is already set, and no code in this class clears
        /// these flags.
        /// </summary>
        static bool isUse1 = false, isUse2 = false, isUse3 = false, isUse4 = false;

        /// <summary>
        /// nowState is the poll from the latest Update and lastState the one before it. The button
        /// edge methods compare these two.
        /// </summary>
        GamePadState nowState;
        GamePadState lastState;

        /// <summary>
        /// One pad number shared by all instances. The constructor and the static Index setter
        /// write it, and Update, SetVibration and ResetVibration use it to choose which pad to poll
        /// or shake.
        /// </summary>
        static byte index;

        /// <summary>
        /// Copies of lastState's triggers and sticks, taken at the start of Update. The enter tests
        /// compare the new stick position against lastLeftStick and lastRightStick.
        /// </summary>
        float lastLeftTrigger;
        float lastRightTrigger;

        Vector2 lastLeftStick;
        Vector2 lastRightStick;

        /// <summary>
        /// Seconds of vibration left. Update counts it down and calls ResetVibration once it
        /// reaches 0 or below; a value of 0 means no timed vibration is running.
        /// </summary>
        float vibrationTime;

        /// <summary>
        /// One bit per stick direction that has been held long enough to auto-repeat: 1 left X+, 2
        /// left X-, 4 left Y+, 8 left Y-, 16 right X+, 32 right X-, 64 right Y+, 128 right Y-.
        /// </summary>
        byte keepFlag;
        byte inputFlag;
        byte enterFlag;

        /// <summary>
        /// Counted in Update calls. A held direction gives its first repeat pulse once its counter
        /// passes StartTime, then another each time the counter passes KeepTime. With 20 and 5,
        /// pulses fall on the 21st held frame, then on the 27th, 33rd and so on.
        /// </summary>
        static byte StartTime = 20, KeepTime = 5;

        int s;

        /// <summary>
        /// If the slot is already claimed, the constructor returns early and leaves the shared index
        /// as it is, so the state, timers and nTime stay unset (nTime is allocated first and is all
        /// zero).
        /// </summary>
        public MyGamePad(PlayerIndex _index)
        {
            nTime = new byte[8];

            switch (_index)
            {
                case PlayerIndex.One:
                    if (isUse1)
                    {
                        return;
                    }
                    else
                    {
                        isUse1 = true;
                    }
                    break;
                case PlayerIndex.Two:
                    if (isUse2)
                    {
                        return;
                    }
                    else
                    {
                        isUse2 = true;
                    }
                    break;
                case PlayerIndex.Three:
                    if (isUse3)
                    {
                        return;
                    }
                    else
                    {
                        isUse3 = true;
                    }
                    break;
                case PlayerIndex.Four:
                    if (isUse4)
                    {
                        return;
                    }
                    else
                    {
                        isUse4 = true;
                    }
                    break;
            }

            // Both states start from the same poll, so the first Update cannot report a push or
            // release for a button that was already held at construction.
            nowState = lastState = GamePad.GetState(_index);
            // Overwrites the shared index, so every instance now polls and vibrates this pad.
            index = (byte)_index;

            vibrationTime = 0;

            keepFlag = 0;
            inputFlag = 0;
            enterFlag = 0;

            for (int i = 0; i < 8; i++)
            {
                nTime[i] = 0;
            }
        }

        /// <summary>
        /// Frame counters in the same order as the keepFlag bits: index 0 is left X+ and index 7 is
        /// right Y-. Each counter is reset whenever it passes its limit, so it never exceeds
        /// StartTime + 1 (21) and fits in a byte.
        /// </summary>
        byte[] nTime;
        /// <summary>パッドの状態を更新</summary>
        /// <param name="_gameTime">GameTimeオブジェクト</param>
        public void Update(GameTime _gameTime)
        {
            // The previous state and its stick and trigger values must be saved before the new
            // poll replaces nowState. Otherwise the edge and enter tests would compare the frame
            // with itself.
            lastState = nowState;
            lastLeftStick = lastState.ThumbSticks.Left;
            lastRightStick = lastState.ThumbSticks.Right;
            lastLeftTrigger = lastState.Triggers.Left;
            lastRightTrigger = lastState.Triggers.Right;

            // Every direction test below reads this new poll through GetStickLevel, so they must
            // come after it.
            nowState = GamePad.GetState((PlayerIndex)index);

            // Left stick to the right. The enter flag is true only when the previous X was below
            // 0.5, so it lasts one frame. The positive and negative tests on an axis are separate
            // ifs, but only one of them can match in a frame.
            if (GetStickLevel(PadStick.LeftX) >= 0.5f)
            {
                if (lastLeftStick.X < 0.5f)
                {
                    IsEnterLSR = true;
                }
                else
                {
                    IsEnterLSR = false;
                }

                // Once repeating, the pulse is true only on the frame where the counter passes
                // KeepTime and is false on the frames in between.
                if (IsKeepLeftXp)
                {
                    nTime[0]++;
                    if (nTime[0] > KeepTime)
                    {
                        IsInputLSR = true;
                        nTime[0] = 0;
                    }
                    else
                    {
                        IsInputLSR = false;
                    }
                }
                else
                {
                    // Before repeating starts, the pulse is already false, because it was cleared
                    // when the stick last left this direction. Only passing StartTime sets it, and
                    // that also switches the direction to the shorter KeepTime interval.
                    nTime[0]++;
                    if (nTime[0] > StartTime)
                    {
                        nTime[0] = 0;
                        IsKeepLeftXp = true;
                        IsInputLSR = true;
                    }
                }
            }
            else
            {
                // Dropping below 0.5, including a flip straight to the other side in one frame,
                // clears the counter and all three flags. The next push therefore waits the full
                // StartTime again.
                nTime[0] = 0;
                IsKeepLeftXp = false;
                IsInputLSR = false;
                IsEnterLSR = false;
            }
            // Left stick to the left, using nTime[1] and bit 2. The enter test checks whether the
            // previous X was above -0.5, to match the <= -0.5 threshold.
            if (GetStickLevel(PadStick.LeftX) <= -0.5f)
            {
                if (lastLeftStick.X > -0.5f)
                {
                    IsEnterLSL = true;
                }
                else
                {
                    IsEnterLSL = false;
                }

                if (IsKeepLeftXm)
                {
                    nTime[1]++;
                    if (nTime[1] > KeepTime)
                    {
                        IsInputLSL = true;
                        nTime[1] = 0;
                    }
                    else
                    {
                        IsInputLSL = false;
                    }
                }
                else
                {
                    nTime[1]++;
                    if (nTime[1] > StartTime)
                    {
                        nTime[1] = 0;
                        IsKeepLeftXm = true;
                        IsInputLSL = true;
                    }
                }
            }
            else
            {
                nTime[1] = 0;
                IsKeepLeftXm = false;
                IsInputLSL = false;
                IsEnterLSL = false;
            }
            // Left stick up (positive Y), using nTime[2] and bit 4.
            if (GetStickLevel(PadStick.LeftY) >= 0.5f)
            {
                if (lastLeftStick.Y < 0.5f)
                {
                    IsEnterLSU = true;
                }
                else
                {
                    IsEnterLSU = false;
                }

                if (IsKeepLeftYp)
                {
                    nTime[2]++;
                    if (nTime[2] > KeepTime)
                    {
                        IsInputLSU = true;
                        nTime[2] = 0;
                    }
                    else
                    {
                        IsInputLSU = false;
                    }
                }
                else
                {
                    nTime[2]++;
                    if (nTime[2] > StartTime)
                    {
                        nTime[2] = 0;
                        IsKeepLeftYp = true;
                        IsInputLSU = true;
                    }
                }
            }
            else
            {
                nTime[2] = 0;
                IsKeepLeftYp = false;
                IsInputLSU = false;
                IsEnterLSU = false;
            }
            // Left stick down, using nTime[3] and bit 8.
            if (GetStickLevel(PadStick.LeftY) <= -0.5f)
            {
                if (lastLeftStick.Y > -0.5f)
                {
                    IsEnterLSD = true;
                }
                else
                {
                    IsEnterLSD = false;
                }

                if (IsKeepLeftYm)
                {
                    nTime[3]++;
                    if (nTime[3] > KeepTime)
                    {
                        IsInputLSD = true;
                        nTime[3] = 0;
                    }
                    else
                    {
                        IsInputLSD = false;
                    }
                }
                else
                {
                    nTime[3]++;
                    if (nTime[3] > StartTime)
                    {
                        nTime[3] = 0;
                        IsKeepLeftYm = true;
                        IsInputLSD = true;
                    }
                }
            }
            else
            {
                nTime[3] = 0;
                IsKeepLeftYm = false;
                IsInputLSD = false;
                IsEnterLSD = false;
            }
            // Right stick to the right, using nTime[4] and bit 16. The right-stick blocks repeat
            // the left-stick logic but compare against lastRightStick.
            if (GetStickLevel(PadStick.RightX) >= 0.5f)
            {
                if (lastRightStick.X < 0.5f)
                {
                    IsEnterRSR = true;
                }
                else
                {
                    IsEnterRSR = false;
                }

                if (IsKeepRightXp)
                {
                    nTime[4]++;
                    if (nTime[4] > KeepTime)
                    {
                        IsInputRSR = true;
                        nTime[4] = 0;
                    }
                    else
                    {
                        IsInputRSR = false;
                    }
                }
                else
                {
                    nTime[4]++;
                    if (nTime[4] > StartTime)
                    {
                        nTime[4] = 0;
                        IsKeepRightXp = true;
                        IsInputRSR = true;
                    }
                }
            }
            else
            {
                nTime[4] = 0;
                IsKeepRightXp = false;
                IsInputRSR = false;
                IsEnterRSR = false;
            }
            // Right stick to the left, using nTime[5] and bit 32.
            if (GetStickLevel(PadStick.RightX) <= -0.5f)
            {
                if (lastRightStick.X > -0.5f)
                {
                    IsEnterRSL = true;
                }
                else
                {
                    IsEnterRSL = false;
                }

                if (IsKeepRightXm)
                {
                    nTime[5]++;
                    if (nTime[5] > KeepTime)
                    {
                        IsInputRSL = true;
                        nTime[5] = 0;
                    }
                    else
                    {
                        IsInputRSL = false;
                    }
                }
                else
                {
                    nTime[5]++;
                    if (nTime[5] > StartTime)
                    {
                        nTime[5] = 0;
                        IsKeepRightXm = true;
                        IsInputRSL = true;
                    }
                }
            }
            else
            {
                nTime[5] = 0;
                IsKeepRightXm = false;
                IsInputRSL = false;
                IsEnterRSL = false;
            }
            // Right stick up, using nTime[6] and bit 64.
            if (GetStickLevel(PadStick.RightY) >= 0.5f)
            {
                if (lastRightStick.Y < 0.5f)
                {
                    IsEnterRSU = true;
                }
                else
                {
                    IsEnterRSU = false;
                }

                if (IsKeepRightYp)
                {
                    nTime[6]++;
                    if (nTime[6] > KeepTime)
                    {
                        IsInputRSU = true;
                        nTime[6] = 0;
                    }
                    else
                    {
                        IsInputRSU = false;
                    }
                }
                else
                {
                    nTime[6]++;
                    if (nTime[6] > StartTime)
                    {
                        nTime[6] = 0;
                        IsKeepRightYp = true;
                        IsInputRSU = true;
                    }
                }
            }
            else
            {
                nTime[6] = 0;
                IsKeepRightYp = false;
                IsInputRSU = false;
                IsEnterRSU = false;
            }
            // Right stick down, using nTime[7] and bit 128.
            if (GetStickLevel(PadStick.RightY) <= -0.5f)
            {
                if (lastRightStick.Y > -0.5f)
                {
                    IsEnterRSD = true;
                }
                else
                {
                    IsEnterRSD = false;
                }

                if (IsKeepRightYm)
                {
                    nTime[7]++;
                    if (nTime[7] > KeepTime)
                    {
                        IsInputRSD = true;
                        nTime[7] = 0;
                    }
                    else
                    {
                        IsInputRSD = false;
                    }
                }
                else
                {
                    nTime[7]++;
                    if (nTime[7] > StartTime)
                    {
                        nTime[7] = 0;
                        IsKeepRightYm = true;
                        IsInputRSD = true;
                    }
                }
            }
            else
            {
                nTime[7] = 0;
                IsKeepRightYm = false;
                IsInputRSD = false;
                IsEnterRSD = false;
            }
            // Only a timed vibration counts down. For example, 0.5 seconds at about 1/60 second
            // per Update stops the motors after about 30 Updates.
            if (vibrationTime > 0)
            {
                if ((vibrationTime -= (float)_gameTime.ElapsedGameTime.TotalSeconds) <= 0)
                {
                    ResetVibration();
                    // Set to exactly 0 so GetIsVibration reports false and this countdown does not
                    // run again.
                    vibrationTime = 0;
                }
            }
        }

        /// <summary>ボタンが押されたフレームかどうかを返します</summary>
        /// <param name="_button">PadButtonクラスのボタン情報</param>
        /// <returns>押されたフレームならtrue</returns>
        public bool GetButtonPush(PadButton _button)
        {
            // The cast relies on PadButton values matching XNA's Buttons values. The result is
            // true for a single Update, the one where the previous poll had the button up and the
            // latest has it down. Repeated calls between two Updates give the same answer.
            if (lastState.IsButtonUp((Buttons)_button) && nowState.IsButtonDown((Buttons)_button))
            {
                return true;
            }

            return false;
        }

        /// <summary>ボタンが押されているかどうかを返します</summary>
        /// <param name="_button">PadButtonクラスのボタン情報</param>
        /// <returns>押されていればtrue</returns>
        public bool GetButtonPress(PadButton _button)
        {
            if (nowState.IsButtonDown((Buttons)_button))
            {
                return true;
            }

            return false;
        }

        /// <summary>ボタンが離されたフレームかどうかを返します</summary>
        /// <param name="_button">PadButtonクラスのボタン情報</param>
        /// <returns>離されていればtrue</returns>
        public bool GetButtonRelease(PadButton _button)
        {
            // The mirror of GetButtonPush: true only for the Update where the button went from
            // down to up.
            if (lastState.IsButtonDown((Buttons)_button) && nowState.IsButtonUp((Buttons)_button))
            {
                return true;
            }

            return false;
        }

        /// <summary>アナログスティックの傾き度合いを返します</summary>
        /// <param name="_stick">PadStickEnum型のボタン情報</param>
        /// <returns>傾き度合いを実数値で返します</returns>
        public float GetStickLevel(PadStick _stick)
        {
            // Any PadStick value other than these four returns 0, which the direction tests in
            // Update treat as centred.
            switch (_stick)
            {
                case PadStick.LeftX:
                    return nowState.ThumbSticks.Left.X;
                case PadStick.LeftY:
                    return nowState.ThumbSticks.Left.Y;
                case PadStick.RightX:
                    return nowState.ThumbSticks.Right.X;
                case PadStick.RightY:
                    return nowState.ThumbSticks.Right.Y;
            }

            return 0;
        }

        /// <summary>トリガーボタンの押され度合いを返します</summary>
        /// <param name="_trigger">PadTriggerクラスのボタン情報</param>
        /// <returns>押され度合いを実数値で返します</returns>
        public float GetTriggerLevel(PadTrigger _trigger)
        {
            switch (_trigger)
            {
                case PadTrigger.Left:
                    return nowState.Triggers.Left;
                case PadTrigger.Right:
                    return nowState.Triggers.Right;
            }

            return 0;
        }

        /// <summary>ゲームパッドのバイブレーションを設定します</summary>
        /// <param name="_left">左モーターの強さ（0～1）</param>
        /// <param name="_right">右モーターの強さ（0～1）</param>
        /// <param name="_time">振動時間（秒）</param>
        public void SetVibration(float _left, float _right, float _time)
        {
            // Motor strengths are clamped to 0..1; for example, 1.3 becomes 1 and -0.2 becomes 0.
            if (_left > 1)
            {
                _left = 1;
            }
            else if (_left < 0)
            {
                _left = 0;
            }
            if (_right > 1)
            {
                _right = 1;
            }
            else if (_right < 0)
            {
                _right = 0;
            }
            // A time of 0, or a negative time clamped to 0, starts the motors with no countdown.
            // They then keep running until ResetVibration is called directly.
            if (_time < 0)
            {
                _time = 0;
            }

            GamePad.SetVibration((PlayerIndex)index, _left, _right);
            vibrationTime = _time;
        }

        /// <summary>バイブレーションを止めます</summary>
        public void ResetVibration()
        {
            // Called directly during a timed vibration, this stops the motors, but vibrationTime
            // keeps counting and GetIsVibration stays true until the timer runs out.
            GamePad.SetVibration((PlayerIndex)index, 0, 0);
        }

        /// <summary>バイブレーション作動中かどうかを返します</summary>
        /// <returns>バイブレーション作動中ならtrue</returns>
        public bool GetIsVibration()
        {
            // Reads the timer only, so a vibration started with time 0 reports false even while
            // the motors run.
            if (vibrationTime > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>プレイヤーインデックスを返す</summary>
        public static PlayerIndex Index
        {
            // Because index is static, setting this redirects every instance. Update, SetVibration
            // and ResetVibration use the new pad from their next call.
            set
            {
                index = (byte)value;
            }

            get
            {
                return (PlayerIndex)index;
            }
        }

        /// <summary>1フレーム前の左アナログスティックの入力量を返す</summary>
        public Vector2 LastLeftStick
        {
            get { return lastLeftStick; }
        }

        /// <summary>1フレーム前の右アナログスティックの入力量を返す</summary>
        public Vector2 LastRightStick
        {
            get { return lastRightStick; }
        }

        /// <summary>1フレーム前の左トリガーボタンの入力量を返す</summary>
        public float LastLeftTrigger
        {
            get { return lastLeftTrigger; }
        }

        /// <summary>1フレーム前の右トリガーボタンの入力量を返す</summary>
        public float LastRightTrigger
        {
            get { return lastRightTrigger; }
        }

        /// <summary>
        /// _d of 0 selects the positive direction of the axis (right or up), and any other value
        /// selects the negative one. For example, (PadStick.LeftY, 1) reads bit 8, which Update
        /// sets while the left stick is held down long enough to repeat. A stick not listed returns
        /// false.
        /// </summary>
        public bool GetIsStickKeep(PadStick _stick, int _d)
        {
            switch (_stick)
            {
                case PadStick.LeftX:
                    if (_d == 0)
                    {
                        return Flag.GetFlag(keepFlag, 1);
                    }
                    else
                    {
                        return Flag.GetFlag(keepFlag, 2);
                    }
                case PadStick.LeftY:
                    if (_d == 0)
                    {
                        return Flag.GetFlag(keepFlag, 4);
                    }
                    else
                    {
                        return Flag.GetFlag(keepFlag, 8);
                    }
                case PadStick.RightX:
                    if (_d == 0)
                    {
                        return Flag.GetFlag(keepFlag, 16);
                    }
                    else
                    {
                        return Flag.GetFlag(keepFlag, 32);
                    }
                case PadStick.RightY:
                    if (_d == 0)
                    {
                        return Flag.GetFlag(keepFlag, 64);
                    }
                    else
                    {
                        return Flag.GetFlag(keepFlag, 128);
                    }
            }

            return false;
        }

        /// <summary>
        /// Only Update uses these private keep properties. Each one sets, clears or reads a single
        /// mask in keepFlag, the same mask GetIsStickKeep reads for that direction.
        /// </summary>
        bool IsKeepLeftXp
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 1);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 1);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 1);
            }
        }
        bool IsKeepLeftXm
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 2);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 2);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 2);
            }
        }
        bool IsKeepLeftYp
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 4);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 4);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 4);
            }
        }
        bool IsKeepLeftYm
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 8);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 8);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 8);
            }
        }
        bool IsKeepRightXp
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 16);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 16);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 16);
            }
        }
        bool IsKeepRightXm
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 32);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 32);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 32);
            }
        }
        bool IsKeepRightYp
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 64);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 64);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 64);
            }
        }
        bool IsKeepRightYm
        {
            set
            {
                if (value)
                {
                    Flag.FlagOn(ref keepFlag, 128);
                }
                else
                {
                    Flag.FlagOff(ref keepFlag, 128);
                }
            }

            get
            {
                return Flag.GetFlag(keepFlag, 128);
            }
        }

        /// <summary>
        /// inputFlag holds the repeat pulses, with the same bit layout as keepFlag; in the names R,
        /// L, U, D are right, left, up, down.
        /// </summary>
        public bool IsInputLSR
        {
            // The setters are private, so only Update changes these pulses. Callers see a value
            // that stays the same until the next Update.
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 1);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 1);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 1);
            }
        }
        public bool IsInputLSL
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 2);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 2);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 2);
            }
        }
        public bool IsInputLSU
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 4);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 4);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 4);
            }
        }
        public bool IsInputLSD
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 8);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 8);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 8);
            }
        }
        public bool IsInputRSR
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 16);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 16);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 16);
            }
        }
        public bool IsInputRSL
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 32);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 32);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 32);
            }
        }
        public bool IsInputRSU
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 64);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 64);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 64);
            }
        }
        public bool IsInputRSD
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref inputFlag, 128);
                }
                else
                {
                    Flag.FlagOff(ref inputFlag, 128);
                }
            }

            get
            {
                return Flag.GetFlag(inputFlag, 128);
            }
        }

        /// <summary>
        /// enterFlag holds the first-frame edges, with the same bit layout as keepFlag.
        /// </summary>
        public bool IsEnterLSR
        {
            // Like the pulses, only Update writes the enter flags. An enter flag is true for just
            // one Update, so it must be read before the next one.
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 1);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 1);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 1);
            }
        }
        public bool IsEnterLSL
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 2);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 2);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 2);
            }
        }
        public bool IsEnterLSU
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 4);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 4);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 4);
            }
        }
        public bool IsEnterLSD
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 8);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 8);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 8);
            }
        }
        public bool IsEnterRSR
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 16);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 16);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 16);
            }
        }
        public bool IsEnterRSL
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 32);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 32);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 32);
            }
        }
        public bool IsEnterRSU
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 64);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 64);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 64);
            }
        }
        public bool IsEnterRSD
        {
            private set
            {
                if (value)
                {
                    Flag.FlagOn(ref enterFlag, 128);
                }
                else
                {
                    Flag.FlagOff(ref enterFlag, 128);
                }
            }

            get
            {
                return Flag.GetFlag(enterFlag, 128);
            }
        }
    }
}
