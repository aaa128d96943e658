/*
 * Full-screen fade overlay: a 1×1 white texture scaled to the window and centred. FadeOut raises
 * its alpha by a step on each call and FadeIn lowers it, until the limit is reached, and Draw2D
 * draws it over the scene.
 */
namespace Ninja360 {
    class Fade {
        private MyTexture2D tex;
        private static Fade fade;
        public static Fade GetInstance() {
            if (fade == null) {
                fade = new Fade();
            }
            return fade;
        }
        private Fade() {
            tex = new MyTexture2D(TextureName.White, 0, 0, 1, 1);
            //１ドット分の表示にならないように0.98
            tex.Scale = WindowSize.Size * 0.98f;
            tex.Position = WindowSize.HalfSize;
            tex.Alpha = 0;
        }
        public bool FadeOut(int _alpha) {
            // Returns true on the call that reaches 255; a step of 100 from 0 gives 100, then 200,
            // then 300 clamped to 255 with true.
            if (tex.Alpha < 0xff) {
                tex.Alpha += (short)_alpha;
                if (tex.Alpha >= 0xff) {
                    tex.Alpha = 0xff;
                    return true;
                }
            } else {
                return true;
            }
            return false;
        }
        public bool FadeIn(int _alpha) {
            // Clamps at 0 but returns true only on the next call, so a finished fade-in takes one
            // extra call to report completion.
            if (tex.Alpha > 0) {
                tex.Alpha -= (short)_alpha;
                if (tex.Alpha <= 0) {
                    this.tex.Alpha = 0;
                }
            } else {
                return true;
            }
            return false;
        }
        public void SetSize(int _x, int _y) {
            // The scale is in pixels of the 1×1 texture, and the overlay is re-centred on the
            // window after resizing.
            tex.SclX = _x;
            tex.SclY = _y;
            tex.Position = WindowSize.HalfSize; ;
        }
        public void Draw2D() {
            tex.Draw();
        }
    }
}
