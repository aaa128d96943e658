using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// プレイチェック時の駒・文字盤クラス。
    class PlayCheckInfo
    {
        private MyTexture2D koma;
        /// <summary>
        /// One multiplication sign per row: gold, silver and bronze rows at y 244, 340 and 436, 96
        /// apart.
        /// </summary>
        private MyTexture2D[] x;
        private MyTexture2D[] numGold;
        private MyTexture2D[] numSilver;
        private MyTexture2D[] numBronze;
        /// <summary>
        /// The two 'or' labels sit between the three rows. The source cell and y offset differ by
        /// language.
        /// </summary>
        private MyTexture2D[] or;
        private MyTexture2D frame; // プレイチェック時の背景。

        static PlayCheckInfo playCheckInfo;
        public static PlayCheckInfo GetInstance()
        {
            if (playCheckInfo == null)
            {
                playCheckInfo = new PlayCheckInfo();
            }

            return playCheckInfo;
        }

        private PlayCheckInfo()
        {
            koma = new MyTexture2D(TextureName.TitleName, 0, 384, 64, 256);
            koma.PosX = 320;
            koma.PosY = 340;

            x = new MyTexture2D[3];
            for (int i = 0; i < 3; i++)
            {
                x[i] = new MyTexture2D(TextureName.Word, 640, 576, 64, 64);
                x[i].PosX = 400;
                x[i].PosY = 244 + (96 * i);
            }

            numGold = new MyTexture2D[3];
            for (int i = 0; i < 3; i++)
            {
                numGold[i] = new MyTexture2D(TextureName.Word, 0, 576, 64, 64);
                numGold[i].PosX = 406 + (i * 40);
                numGold[i].PosY = 244;
            }

            numSilver = new MyTexture2D[3];
            for (int i = 0; i < 3; i++)
            {
                numSilver[i] = new MyTexture2D(TextureName.Word, 0, 576, 64, 64);
                numSilver[i].PosX = 406 + (i * 40);
                numSilver[i].PosY = 340;
            }

            numBronze = new MyTexture2D[3];
            for (int i = 0; i < 3; i++)
            {
                numBronze[i] = new MyTexture2D(TextureName.Word, 0, 576, 64, 64);
                numBronze[i].PosX = 406 + (i * 40);
                numBronze[i].PosY = 436;
            }

            if (Game1.GetObject.IsJapan)
            {
                or = new MyTexture2D[2];
                for (int i = 0; i < 2; i++)
                {
                    or[i] = new MyTexture2D(TextureName.TitleName, 64, 416, 32, 32);
                    or[i].PosX = 400;
                    or[i].PosY = 288 + (i * 96);
                }
            }
            else
            {
                or = new MyTexture2D[2];
                for (int i = 0; i < 2; i++)
                {
                    or[i] = new MyTexture2D(TextureName.TitleName, 64, 384, 32, 32);
                    or[i].PosX = 400;
                    or[i].PosY = 292 + (i * 96);
                }
            }

            frame = new MyTexture2D(TextureName.TitleName, 160, 384, 128, 128);
            frame.PosX = 400;
            frame.PosY = 340;
            // Partly transparent backing panel, scaled to 256 pixels to cover all three rows.
            frame.Alpha = 100;
            frame.SclX = 2.6f;
            frame.SclY = 2.6f;
        }

        /// <summary>
        /// All three thresholds come from one count. For _num = 20: unit = 4, the top row shows 20
        /// - 12 = 8, the middle row 20 - 8 = 12, and the bottom row 20 - 4 = 16.
        /// </summary>
        public void SetNumber(int _num)
        {
            int unit = _num / 5;
            int goldNum = _num - (unit * 3);
            int silverNum = _num - (unit * 2);
            int bronzeNum = _num - (unit * 1);

            // ゴールドの数。
            int num = goldNum / 100;
            // A zero leading digit is hidden by shrinking it to width 1 instead of drawing a '0'.
            if (num > 0)
            {
                numGold[0].StartX = num * 64;
                numGold[0].Width = 64;
            }
            else
            {
                numGold[0].Width = 1;
            }

            num = goldNum / 10 % 10;
            if (num > 0)
            {
                numGold[1].StartX = num * 64;
                numGold[1].Width = 64;
            }
            else
            {
                numGold[1].Width = 1;
            }

            // The ones digit is always shown, so a value of 0 displays as a single '0'.
            num = goldNum % 10;
            numGold[2].StartX = num * 64;

            // シルバーの数。
            num = silverNum / 100;
            if (num > 0)
            {
                numSilver[0].StartX = num * 64;
                numSilver[0].Width = 64;
            }
            else
            {
                numSilver[0].Width = 1;
            }

            num = silverNum / 10 % 10;
            if (num > 0)
            {
                numSilver[1].StartX = num * 64;
                numSilver[1].Width = 64;
            }
            else
            {
                numSilver[1].Width = 1;
            }

            num = silverNum % 10;
            numSilver[2].StartX = num * 64;

            // ブロンズの数。
            num = bronzeNum / 100;
            if (num > 0)
            {
                numBronze[0].StartX = num * 64;
                numBronze[0].Width = 64;
            }
            else
            {
                numBronze[0].Width = 1;
            }

            num = bronzeNum / 10 % 10;
            if (num > 0)
            {
                numBronze[1].StartX = num * 64;
                numBronze[1].Width = 64;
            }
            else
            {
                numBronze[1].Width = 1;
            }

            num = bronzeNum % 10;
            numBronze[2].StartX = num * 64;
        }

        /// <summary>
        /// Frame first so the piece and the numbers draw over it.
        /// </summary>
        public void Draw2D()
        {
            frame.Draw();

            koma.Draw();

            for (int i = 0; i < 3; i++)
            {
                numGold[i].Draw();
                numSilver[i].Draw();
                numBronze[i].Draw();
                x[i].Draw();
            }

            for (int i = 0; i < 2; i++)
            {
                or[i].Draw();
            }
        }
    }
}
