/*
 * Keeps this frame's and last frame's keyboard state in one shared instance, so callers can ask
 * whether a key went down this frame, is held, or came up this frame.
 */
using Microsoft.Xna.Framework.Input;

namespace Ninja360
{
    //キーボード入力用のクラス
    class MyKeyboard
    {
        KeyboardState nowState;
        KeyboardState lastState;

        static MyKeyboard myKeyboard;

        #region getter
        //キーボード情報を取得する
        public static MyKeyboard GetInstance()
        {
            if (myKeyboard == null)
            {
                myKeyboard = new MyKeyboard();
            }
            return myKeyboard;
        }
        #endregion
        private MyKeyboard()
        {
            // Both states start equal, so keys already held at startup report no push or release.
            nowState = lastState = Keyboard.GetState();
        }
        //更新
        public void Update()
        {
            // Call once per frame before the queries; a second call in the same frame makes both
            // states equal and hides pushes and releases.
            lastState = nowState;
            nowState = Keyboard.GetState();
        }
        public bool GetKeyPush(Keys _key)
        {
            if (nowState.IsKeyDown(_key) && !lastState.IsKeyDown(_key))
                return true;
            return false;
        }
        public bool GetKeyPress(Keys _key)
        {
            if (nowState.IsKeyDown(_key))
                return true;
            return false;
        }
        public bool GetKeyRelease(Keys _key)
        {
            if (!nowState.IsKeyDown(_key) && lastState.IsKeyDown(_key))
                return true;
            return false;
        }
    }
}
