/*
 * Shows the game-over screen: a full background plus two copies of one image that, one after the
 * other, shrink from double size to normal while fading in, after which a push of A reports that
 * the screen is finished. GetInstance lazily creates one shared instance. Reset sets the start
 * values that Update's state machine counts down from, and Draw layers the background under both
 * copies.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class GameOver
    {
        MyTexture2D back;
        MyTexture2D munen1;
        MyTexture2D munen2;

        /// <summary>
        /// Animation step: 0 zooms munen1, 1 zooms munen2, 2 waits for A.
        /// </summary>
        byte state;

        static GameOver gameOver;

        public static GameOver GetInstance()
        {
            if (gameOver == null)
            {
                gameOver = new GameOver();
            }
            return gameOver;
        }

        private GameOver()
        {
            back = new MyTexture2D(TextureName.GameOver, 0, 0, 1280, 720);
            back.Position = WindowSize.HalfSize;

            // The language setting picks the texture sheet and source rectangle; both copies
            // always share one rectangle and one position.
            if (Game1.GetObject.IsJapan)
            {
                munen1 = new MyTexture2D(TextureName.Object, 0, 832, 480, 192);
                munen1.PosX = 660;
                munen1.PosY = 180;
                munen2 = new MyTexture2D(TextureName.Object, 0, 832, 480, 192);
                munen2.Position = munen1.Position;
            }
            else
            {
                munen1 = new MyTexture2D(TextureName.Word, 0, 640, 448, 192);
                munen1.PosX = 660;
                munen1.PosY = 180;
                munen2 = new MyTexture2D(TextureName.Word, 0, 640, 448, 192);
                munen2.Position = munen1.Position;
            }
        }

        public int Update(MyGamePad _pad)
        {
            switch (state)
            {
                case 0:
                    // From Reset's scale of 2, multiplying by 0.98 each call reaches 1 after 35
                    // calls; scale and alpha are then snapped to exactly 1 and 255.
                    munen1.Scale *= 0.98f;
                    munen1.Alpha += 5;
                    if (munen1.SclX <= 1)
                    {
                        munen1.SclX = 1;
                        munen1.SclY = 1;
                        munen1.Alpha = 255;
                        state++;
                    }
                    break;

                case 1:
                    munen2.Scale *= 0.97f;
                    munen2.Alpha += 10;
                    if (munen2.SclX <= 1)
                    {
                        munen2.SclX = 1;
                        munen2.SclY = 1;
                        munen2.Alpha = 255;
                        state++;
                    }
                    break;

                case 2:
                    // Update returns 1 only on the call where A is pushed in step 2, and 0 on
                    // every other call.
                    if (_pad.GetButtonPush(PadButton.A))
                    {
                        return 1;
                    }
                    break;
            }

            return 0;
        }

        public void Reset()
        {
            munen1.Alpha = 0;
            munen1.SclX = 2;
            munen1.SclY = 2;
            munen2.Alpha = 0;
            munen2.SclX = 2;
            munen2.SclY = 2;

            state = 0;
        }

        public void Draw()
        {
            back.Draw();
            munen1.Draw();
            munen2.Draw();
        }
    }
}
