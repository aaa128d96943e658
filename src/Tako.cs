/*
 * A kite drifts across the background. It starts at X 2300 at a random height, moves toward
 * negative X each frame, and cycles three animation frames of one of three kite designs. Both
 * update methods return true once it leaves the ±2400 square. Update only turns the sprite against
 * the given angle, while SettingNoRotate and UpdateNoRotate swing its position and heading around
 * the Z axis instead.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    /// <summary>
    /// 凧モデル
    /// </summary>
    class Tako : AsobiBase
    {
        private byte texNum;
        // 凧の種類 0:忍 1:影 2:忍者
        private byte kind;

        public Tako()
            : base(TextureName.TakoShinobi01)
        {
            this.scale.X = 2.0f;
            this.scale.Y = 2.0f;

            Random r = Game1.GetObject.Random;
            this.kind = (byte)r.Next(3);
            this.SetUseTexture(FrameTexture());

            this.position.X = 2300;
            // This is the difference of two draws, so Y lies in -1999..1999 and clusters near 0.
            this.position.Y = r.Next(2000) - (r.Next(2000));
            this.position.Z = -590;

            // A kite drifts slower than the birds: 1..2 units per frame, vertical drift -1..1.
            this.direction.X = r.Next(2) + 1;
            // Two draws again: 0 comes up half the time, and -1 and 1 a quarter each.
            this.direction.Y = r.Next(2) - (r.Next(2));
        }

        /// <summary>
        /// 種類とコマ番号から使うテクスチャ
        /// </summary>
        private TextureName FrameTexture()
        {
            // Each kind uses three consecutive texture names, so kind 2 at frame 1 gives
            // TakoShinobi01 + 7, and the largest offset is 8.
            return (TextureName)(byte)((byte)TextureName.TakoShinobi01 + kind * 3 + texNum);
        }

        public override void SettingNoRotate()
        {
            //初期位置をカメラに沿った位置にする
            float _z = this.PosZ;
            this.PosZ = 0;
            this.Position = Vector3.Transform(this.Position - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            this.PosZ = _z;
            this.Direction = Vector3.Transform(this.Direction - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
        }

        /// <summary>
        /// コマ送り(10回に1コマ、3コマで一巡)
        /// </summary>
        private void Animate()
        {
            useTime++;
            if (this.useTime > 9)
            {
                this.useTime = 0;
                this.texNum++;
                if (texNum > 2)
                {
                    texNum = 0;
                }
                this.SetUseTexture(FrameTexture());
            }
        }

        //オーバーライド
        public override bool Update(float _angle)
        {
            this.RotZ = -_angle;
            Animate();

            // Unrotated, DirX is 1 or 2, so subtracting it moves the kite toward negative X.
            this.PosX -= this.DirX;
            this.PosY += this.DirY;

            // Unrotated, the kite starts at X 2300 and is reported out past X -2400, which is 4700
            // units away: 2350 frames at speed 2, or 4700 at speed 1.
            return this.PosY < -2400 || this.PosY > 2400 || this.PosX < -2400 || this.PosX > 2400;
        }

        //オーバーライド
        public override bool UpdateNoRotate(float _addAngleRadian)
        {
            Animate();

            float _z = this.PosZ;
            this.PosZ = 0;
            // Each call rotates by this frame's added angle only, so repeated calls add up to the
            // total turn; position and heading turn together, and Z is restored afterward.
            this.Position = Vector3.Transform(this.Position - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            this.PosZ = _z;
            this.Direction = Vector3.Transform(this.Direction - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));

            this.PosX -= this.DirX;
            this.PosY += this.DirY;

            return this.PosY < -2400 || this.PosY > 2400 || this.PosX < -2400 || this.PosX > 2400;
        }
    }
}
