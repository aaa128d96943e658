namespace Ninja360
{
    // ▼タイム表示クラス-------------------------------------------------------
    class TargetTime
    {
        private MyTexture2D[] tex;

        public TargetTime()
        {
            // Seven glyphs: M : S S : F F. Indices 1 and 4 are separators.
            tex = new MyTexture2D[7];

            // 初期化。
            if (Game1.GetObject.IsJapan)
            {
                for (int i = 0; i < tex.Length; i++)
                {
                    tex[i] = new MyTexture2D(TextureName.Word, 540, 290, 40, 40);
                    tex[i].PosX = 700 + i * 30;
                    tex[i].PosY = 100;
                }
            }
            else
            {
                for (int i = 0; i < tex.Length; i++)
                {
                    tex[i] = new MyTexture2D(TextureName.Word, 540, 290, 40, 40);
                    tex[i].PosY = 100;
                }

                // Hand-placed spacing, so the separators get narrower gaps than the digits.
                tex[0].PosX = 734;
                tex[1].PosX = 754;
                tex[2].PosX = 774;
                tex[3].PosX = 798;
                tex[4].PosX = 818;
                tex[5].PosX = 838;
                tex[6].PosX = 860;
            }

            tex[1].StartX = 940; // ':'。
            tex[4].StartX = 980; // ':'。
        }

        public void Draw2D()
        {
            for (int i = 0; i < tex.Length; i++)
            {
                tex[i].Draw();
            }
        }

        /// <summary>
        /// Digit cells here are 64 wide from x 0 on the sheet. Only the ones digit of minutes is
        /// shown.
        /// </summary>
        public void SetTime(int _min, int _sec, int _lit)
        {
            tex[0].StartX = (_min % 10) * 64;
            tex[1].StartX = 640; // ':'。
            tex[2].StartX = (_sec / 10) * 64;
            tex[3].StartX = (_sec % 10) * 64;
            tex[4].StartX = 704;
            tex[5].StartX = (_lit / 10) * 64;
            tex[6].StartX = (_lit % 10) * 64;
        }

        public void SetPosY(int _y)
        {
            for (int i = 0; i < tex.Length; i++)
            {
                tex[i].PosY = _y;
            }
        }


        /// <summary>
        /// Expects at least five digit characters (m, s, s, f, f). A shorter string or a non-digit
        /// throws. The cells are 40 wide from x 540, so a '3' starts at x 660. The separators keep
        /// what the constructor set.
        /// </summary>
        public void SetTime(string _time)
        {
            tex[0].StartX = int.Parse(_time.Substring(0, 1)) * 40 + 540;
            tex[2].StartX = int.Parse(_time.Substring(1, 1)) * 40 + 540;
            tex[3].StartX = int.Parse(_time.Substring(2, 1)) * 40 + 540;
            tex[5].StartX = int.Parse(_time.Substring(3, 1)) * 40 + 540;
            tex[6].StartX = int.Parse(_time.Substring(4, 1)) * 40 + 540;
        }
    }
}
