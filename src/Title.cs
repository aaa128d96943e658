/*
 * Runs the title screen as one shared instance: Update plays an eye animation and waits for Start
 * on any of the four pads, and Draw2D draws the sprites. When Start is pressed, it records that
 * pad, plays a sound, calls DataManage.GameStart and then counts a short delay. It returns 1 on
 * the frame the delay ends and 0 on every other frame. Sound.GetInstance must have run before,
 * since Update uses Sound.GetObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Ninja360
{
    class Title
    {
        MyTexture2D name;
        MyTexture2D ita;
        MyTexture2D eye;
        MyTexture2D start;
        MyTexture2D startButton;
        private byte state;
        private byte eyeTime;
        private bool isNext;
        private byte nextCount;

        private static Title title;

        // シングルトン
        public static Title GetInstance()
        {
            if (title == null)
            {
                title = new Title();
            }
            return title;
        }

        private Title()
        {
            name = new MyTexture2D(TextureName.TitleName, 0, 0, 1024, 256);
            name.PosX = 664;
            name.PosY = 362;
            ita = new MyTexture2D(TextureName.TitleIta, 0, 0, 1280, 720);
            ita.Position = WindowSize.HalfSize;
            // The eye is a 70x90 region of the title texture. Update shifts its source X among 0,
            // 80 and 160 to pick the frame, starting here at 160.
            eye = new MyTexture2D(TextureName.TitleName, 160, 260, 70, 90);
            eye.PosX = 624;
            eye.PosY = 286;
            state = 0;
            eyeTime = 0;
            // The Start word has a different width for each language, so the word and the button
            // are placed differently for each.
            if (Game1.GetObject.IsJapan)
            {
                start = new MyTexture2D(TextureName.Word, 0, 0, 128, 64);
                start.PosX = 652;
                start.PosY = 600;
                startButton = new MyTexture2D(TextureName.Word, 0, 896, 128, 128);
                startButton.PosX = 556;
                startButton.PosY = 600;
                startButton.SclX = 0.5f;
                startButton.SclY = 0.5f;
            }
            else
            {
                start = new MyTexture2D(TextureName.Word, 0, 0, 160, 64);
                start.PosX = 660;
                start.PosY = 600;
                startButton = new MyTexture2D(TextureName.Word, 0, 896, 128, 128);
                startButton.PosX = 548;
                startButton.PosY = 600;
                startButton.SclX = 0.5f;
                startButton.SclY = 0.5f;
            }
            isNext = false;
            nextCount = 0;
        }

        public int Update()
        {
            eyeTime++;
            // Each state holds the current frame and then moves on. Short states last 4 frames,
            // state 5 lasts 11, and states 2 and 8 last 121, because eyeTime is incremented before
            // the test. One full cycle of states 0 to 8 takes 277 frames.
            switch (state)
            {
                case 0:
                    if (eyeTime >= 4)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 80;
                    }
                    break;
                case 1:
                    if (eyeTime >= 4)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 160;
                    }
                    break;
                case 2:
                    if (eyeTime > 120)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 0;
                    }
                    break;
                case 3:
                    if (eyeTime >= 4)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 80;
                    }
                    break;
                case 4:
                    if (eyeTime >= 4)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 160;
                    }
                    break;
                case 5:
                    if (eyeTime > 10)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 0;
                    }
                    break;
                case 6:
                    if (eyeTime >= 4)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 80;
                    }
                    break;
                case 7:
                    if (eyeTime >= 4)
                    {
                        eyeTime = 0;
                        state++;
                        eye.StartX = 160;
                    }
                    break;
                case 8:
                    if (eyeTime > 120)
                    {
                        eyeTime = 0;
                        state = 0;
                        eye.StartX = 0;
                    }
                    break;
            }
            if(isNext)
            {
                // The delay does not advance while the system Guide is shown.
                if (!Guide.IsVisible)
                {
                    nextCount++;
                    // nextCount must pass 20, so 1 is returned on the 21st counted frame, and the
                    // flags are reset so the title can be used again.
                    if(nextCount > 20)
                    {
                        nextCount = 0;
                        isNext = false;
                        return 1;
                    }
                }
            }
            else
            {
                // The loop does not stop at the first press, so if several pads press Start on the
                // same frame, the highest-numbered one ends up as MyGamePad.Index.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++) // 何台めか
                {
                    if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                    {
                        MyGamePad.Index = i; // ゲームパッドをプレイヤーを決める状態に
                        Sound.GetObject().PlaySE(SeID.Don);
                        DataManage.GameStart();
                        isNext = true;
                    }
                }
            }
            return 0;
        }

        public void Draw2D()
        {
            // The eye is drawn before the full-screen board texture, and the rest after it.
            eye.Draw();
            ita.Draw();
            name.Draw();
            startButton.Draw();
            start.Draw();

        }
    }
}
