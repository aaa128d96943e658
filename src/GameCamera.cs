/*
 * Keeps one shared camera that follows the player at an adjustable distance along Z, with its up
 * vector turned by the Slope angle. Update has two modes: after SetRestart it eases X and Y from a
 * start point to an end point over 45 frames and ignores the pad; otherwise it handles trigger
 * zoom, the right-stick look and the distance reset. SetPause places the camera without reading
 * input, and UpdateStageSelect uses a fixed view. Each path calls SetUp after all its fields are
 * set.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class GameCamera : Camera
    {
        private static GameCamera gameCamera; // シングルトン
        private Vector3 startPos, endPos;
        private Slope slope;
        private byte count;
        private bool isMove;
        private float dis; // ターゲットからの距離

        public static GameCamera GetInstance()
        {
            if(gameCamera == null)
            {
                gameCamera = new GameCamera();
            }
            return gameCamera;
        }

        private GameCamera()
        {
            // The aspect ratio is read only once, here, so WindowSize.SetWindowSize must run
            // before the first GetInstance for it to match the window.
            Aspect = WindowSize.Width / (float)WindowSize.Height;
            position.X = 0.0f;
            position.Y = 0.0f;
            position.Z = 500.0f;
            slope = Slope.GetInstance();
            dis = 800.0f;
        }

        public void Update(Player _player, MyGamePad _pad)
        {
            if (isMove) // メイン画面に戻った時の移動
            {
                count++;
                // The sine of count*2 degrees eases out: at count 15 the ratio is 0.5 (halfway),
                // and at count 45 it reaches 1, so the camera ends exactly on endPos.
                float rasio = (float)Math.Sin(MathHelper.ToRadians(count * 2)); // これで早くしたり遅くしたりできます
                Vector3 pos = (endPos - startPos) * rasio + startPos;
                PosX = pos.X;
                PosY = pos.Y;
                TagX = pos.X;
                TagY = pos.Y;
                Up = Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(slope.GetAngle()))); // 回転（重力変化）処理
                if(count >= 45)
                {
                    isMove = false;
                }
            }
            else
            {
                // The left trigger moves the camera away and the right trigger toward the player,
                // up to 10 units a frame each; the result is then clamped to 550–1500.
                dis += _pad.GetTriggerLevel(PadTrigger.Left) * 10.0f - _pad.GetTriggerLevel(PadTrigger.Right) * 10.0f; // ズーム
                if (dis < 550.0f)
                {
                    dis = 550.0f;
                }
                else if (dis > 1500.0f)
                {
                    dis = 1500.0f;
                }
                if (_pad.GetButtonPush(PadButton.RS)) // 距離を元に戻す
                {
                    dis = 800.0f;
                }
                Up = Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(slope.GetAngle()))); // 回転（重力変化）処理
                position = _player.Position;
                PosZ += dis; // ここがターゲットからの距離
                Target = _player.Position;
                Vector3 look = new Vector3(_pad.GetStickLevel(PadStick.RightX) * 2.0f, _pad.GetStickLevel(PadStick.RightY), 0.0f); // 右スティックで見回す
                if (look.LengthSquared() > 0.0f)
                {
                    Vector3 shift = Vector3.Transform(look, Matrix.CreateRotationZ(MathHelper.ToRadians(slope.GetAngle())));
                    // The look offset grows with distance: 200 units per stick unit at dis 800,
                    // 175 at 550 and 270 at 1500, with X already using twice the stick level.
                    position += shift * (200.0f + (-800.0f + dis) * 0.1f);
                    Target += shift * (200.0f + (-800.0f + dis) * 0.1f);
                }
            }
            SetUp();
        }

        public void SetPause(Player _player) // ポーズの時はこっち
        {
            Up = Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(slope.GetAngle()))); // 回転（重力変化）処理
            position = _player.Position;
            PosZ += dis; // ここがターゲットからの距離
            Target = _player.Position;
            SetUp();
        }

        public void SetRestart(Vector3 _sPos, Vector3 _ePos) // スタートでメインに戻った時（一回だけ）
        {
            startPos = _sPos;
            endPos = _ePos;
            isMove = true;
            count = 0;
        }

        public void UpdateStageSelect(MyGamePad _pad) // ステージセレクトの時
        {
            position.X = 0.0f;
            position.Y = 0.0f;
            position.Z = 2600.0f;
            Target = Vector3.Zero;
            direction = Vector3.Normalize(Target - position);
            Up = Vector3.Up;
            SetUp();
        }
    }
}
