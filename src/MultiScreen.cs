/*
 * Shrinks the device viewport to a half or quarter region picked by ScreenDivideType, or restores
 * the full window, and sets the result on the graphics device.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    //マルチ設定用のクラス
    class MultiScreen
    {
        /// <summary>
        /// Viewport is a struct, so _vp is a copy; the caller's variable stays unchanged and the
        /// edits reach the device only through the final assignment.
        /// </summary>
        public static void SetScreen(ScreenDivideType _sp, Viewport _vp)
        {
            // A value not handled here leaves _vp as passed, and it is still set on the device.
            switch (_sp)
            {
                case ScreenDivideType.Left:
                    // Halving truncates, so a width of 1281 gives 640; Left, Up and LeftUp keep
                    // the incoming X and Y.
                    _vp.Width = (int)(_vp.Width * 0.5f);
                    break;
                case ScreenDivideType.Right:
                    _vp.Width = (int)(_vp.Width * 0.5f);
                    // X takes the already-halved width: a 1280-wide viewport gives Width 640 and X
                    // 640.
                    _vp.X = _vp.Width;
                    break;
                case ScreenDivideType.Up:
                    _vp.Height = (int)(_vp.Height * 0.5f);
                    break;
                case ScreenDivideType.Under:
                    _vp.Height = (int)(_vp.Height * 0.5f);
                    _vp.Y = _vp.Height;
                    break;
                case ScreenDivideType.LeftUp:
                    _vp.Width = (int)(_vp.Width * 0.5f);
                    _vp.Height = (int)(_vp.Height * 0.5f);
                    break;
                case ScreenDivideType.LeftUnder:
                    _vp.Width = (int)(_vp.Width * 0.5f);
                    _vp.Height = (int)(_vp.Height * 0.5f);
                    _vp.X = 0;
                    _vp.Y = _vp.Height;
                    break;
                case ScreenDivideType.RightUp:
                    _vp.Width = (int)(_vp.Width * 0.5f);
                    _vp.Height = (int)(_vp.Height * 0.5f);
                    _vp.X = _vp.Width;
                    break;
                case ScreenDivideType.RightUnder:
                    _vp.Width = (int)(_vp.Width * 0.5f);
                    _vp.Height = (int)(_vp.Height * 0.5f);
                    _vp.X = _vp.Width;
                    _vp.Y = _vp.Height;
                    break;
                // Ignores the incoming size and uses WindowSize.Width and Height with the origin
                // at 0, 0.
                case ScreenDivideType.Default:
                    _vp.X = 0;
                    _vp.Y = 0;
                    _vp.Width = WindowSize.Width;
                    _vp.Height = WindowSize.Height;
                    break;
            }
            //描画用のビューポートのデバイスに設定する
            Game1.GetObject.GraphicsDevice.Viewport = _vp;
        }
    }
}
