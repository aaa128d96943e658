/*
 * Renders a time as seven 64×64 glyphs cut from the Word texture row at y=832: one minute digit, a
 * colon, two second digits, a dot and two fractional digits. Digit d sits in cell d, so its StartX
 * is d*64, and the colon and dot use the cells at 640 and 704. Either SetTime overload fills in
 * the digits, and Draw2D then draws all seven glyphs.
 */
namespace Ninja360 {
    class BestTime {
        private MyTexture2D[] tex;
        public BestTime() {
            tex = new MyTexture2D[7];
            // The Japanese layout spaces the glyphs evenly, 40 pixels apart; the other layout uses
            // hand-set gaps of 30 or 40 pixels.
            if (Game1.GetObject.IsJapan) {
                for (int i = 0; i < tex.Length; i++) {
                    tex[i] = new MyTexture2D(TextureName.Word, 0, 832, 64, 64);
                    tex[i].PosX = 700 + i * 40;
                    tex[i].PosY = 300;
                }
            } else {
                for (int i = 0; i < tex.Length; i++) {
                    tex[i] = new MyTexture2D(TextureName.Word, 0, 832, 64, 64);
                    tex[i].PosY = 300;
                }

                this.tex[0].PosX = 700;
                this.tex[1].PosX = 730;
                this.tex[2].PosX = 760;
                this.tex[3].PosX = 800;
                this.tex[4].PosX = 840;
                this.tex[5].PosX = 870;
                this.tex[6].PosX = 910;
            }

            this.tex[1].StartX = 640;       //:切り値
            this.tex[4].StartX = 704;       //.切り値
        }
        public void SetTime(int _min, int _sec, int _lit) {
            // Only the last minute digit is kept, so 12 minutes shows 2. Seconds 45 select cells 4
            // and 5, and _lit 7 selects cells 0 and 7.
            this.tex[0].StartX = _min % 10 * 64;        //分
            this.tex[1].StartX = 640;                   //:切り値
            this.tex[2].StartX = (_sec / 10) * 64;      //秒10の位
            this.tex[3].StartX = (_sec % 10) * 64;      //秒の位
            this.tex[4].StartX = 704;                   //.切り値
            this.tex[5].StartX = _lit / 10 * 64;        //1/10秒(10の位は常に0なので
            this.tex[6].StartX = _lit % 10 * 64;        //10/1秒
        }
        public void SetTime(string _time) {
            // Expects at least five digit characters, in this order: minute, second tens, second
            // units, then the two fractional digits. The separator glyphs are not touched.
            this.tex[0].StartX = int.Parse(_time.Substring(0, 1)) * 64;
            this.tex[2].StartX = int.Parse(_time.Substring(1, 1)) * 64;
            this.tex[3].StartX = int.Parse(_time.Substring(2, 1)) * 64;
            this.tex[5].StartX = int.Parse(_time.Substring(3, 1)) * 64;
            this.tex[6].StartX = int.Parse(_time.Substring(4, 1)) * 64;
        }
        public void Draw2D() {
            for (int i = 0; i < tex.Length; i++) {
                tex[i].Draw();
            }

            //初期値へ戻す
            this.tex[1].StartX = 640;       //:切り値
            this.tex[4].StartX = 704;       //.切り値
        }
    }
}
