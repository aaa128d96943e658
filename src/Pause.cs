/*
 * Runs the pause menu. GetInstance builds the sprites once for the current language, and Reset
 * lays them out for a tutorial or a normal stage each time the menu opens. Update reads the pad
 * and returns a code: 0 when nothing is pressed, 1 for B or Start, 2 for A on the upper option,
 * and 3 for A on the lower option or any A in a tutorial. Draw paints the frame, both options and
 * the A-button cursor.
 */
namespace Ninja360
{
    class Pause
    {
        MyTexture2D retry;
        MyTexture2D back;
        MyTexture2D frame;
        MyTexture2D aButton;

        /// <summary>
        /// True while the cursor is on retry, where A returns 2 instead of 3.
        /// </summary>
        bool isUp;

        private static Pause pause;
        public static Pause GetInstance()
        {
            if (pause == null)
            {
                pause = new Pause();
            }
            return pause;
        }

        private Pause()
        {
            #region INIT
            if (Game1.GetObject.IsJapan)
            {
                retry = new MyTexture2D(TextureName.Word, 0, 128, 192, 64);
                retry.PosX = 640;
                retry.PosY = 310;
                back = new MyTexture2D(TextureName.Word, 0, 192, 128, 64);
                back.PosX = 640;
                back.PosY = 410;
            }
            else
            {
                retry = new MyTexture2D(TextureName.Word, 160, 64, 160, 64);
                retry.PosX = 640;
                retry.PosY = 310;
                back = new MyTexture2D(TextureName.Word, 0, 128, 160, 64);
                back.PosX = 640;
                back.PosY = 410;
            }
            frame = new MyTexture2D(TextureName.Word, 512, 0, 512, 288);
            frame.PosX = 640;
            frame.PosY = 360;
            aButton = new MyTexture2D(TextureName.Word, 128, 896, 128, 128);
            aButton.PosX = 510;
            aButton.PosY = 310;
            aButton.SclX = 0.5f;
            aButton.SclY = 0.5f;
            #endregion

            isUp = true;
        }

        public int Update(MyGamePad _pad)
        {
            // Tutorial mode ignores isUp and all cursor movement, so A always returns 3.
            if (StageSelect.GetInstance().IsTutorial)
            {
                if (_pad.GetButtonPush(PadButton.B))
                {
                    return 1;
                }
                else if (_pad.GetButtonPush(PadButton.Start))
                {
                    return 1;
                }
                else if (_pad.GetButtonPush(PadButton.A))
                {
                    return 3;
                }
            }
            else
            {
                // The else-if chain handles one input per frame, in priority order B, Start, A,
                // then up and down. Pressing A and Down together therefore confirms the current
                // choice without moving.
                if (_pad.GetButtonPush(PadButton.B))
                {
                    return 1;
                }
                else if (_pad.GetButtonPush(PadButton.Start))
                {
                    return 1;
                }
                else if (_pad.GetButtonPush(PadButton.A))
                {
                    if (isUp)
                    {
                        return 2;
                    }
                    else
                    {
                        return 3;
                    }
                }
                else if (_pad.GetButtonPush(PadButton.Up)
                    || _pad.GetStickLevel(PadStick.LeftY) > 0.5f)
                {
                    // A left-stick Y beyond ±0.5 counts as well as a d-pad push, and it applies
                    // every frame the stick is held.
                    isUp = true;
                    aButton.PosY = retry.PosY;
                }
                else if (_pad.GetButtonPush(PadButton.Down)
                    || _pad.GetStickLevel(PadStick.LeftY) < -0.5f)
                {
                    isUp = false;
                    aButton.PosY = back.PosY;
                }
            }

            return 0;
        }

        /// <summary>
        /// 素材の初期化
        /// </summary>
        public void Reset()
        {
            // The tutorial layout centres back at Y 360, hides retry by alpha and puts the cursor
            // beside back. The normal layout restores these positions, because the tutorial branch
            // moved them, and returns the cursor to retry.
            if (StageSelect.GetInstance().IsTutorial)
            {
                back.PosX = 640f;
                back.PosY = 360f;
                aButton.PosY = back.PosY;
                retry.Alpha = 0;
                aButton.PosX = 510f;
                aButton.PosY = 360f;
            }
            else
            {
                aButton.PosX = 510;
                aButton.PosY = 310;
                back.PosX = 640;
                back.PosY = 410;
                retry.Alpha = 255;
                isUp = true;
                aButton.PosY = retry.PosY;
            }
        }

        public void Draw()
        {
            frame.Draw();
            retry.Draw();
            back.Draw();
            aButton.Draw();
        }
    }
}
