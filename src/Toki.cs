/*
 * A sprite that cycles four consecutive textures and drifts until it leaves a ±2400 square. It
 * starts at X 2300 with random height and speed. Update sets its spin to the negated angle.
 * UpdateNoRotate instead turns position and direction about the Z axis by the given radians on
 * every call, after SettingNoRotate has aligned the start with the slope angle. Both updates
 * return true once the sprite is out of bounds.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    /// <summary>
    /// トキモデル
    /// </summary>
    class Toki : AsobiBase
    {
        /// <summary>
        /// Index 0–3 added to Toki01, so Toki01 and the three enum values after it must be the
        /// animation frames.
        /// </summary>
        private byte texNum;

        public Toki()
            : base(TextureName.Toki01)
        {

            this.scale.X = 1.5f;
            this.scale.Y = 1.5f;

            Random r = Game1.GetObject.Random;
            this.position.X = 2300;
            // The difference of two draws ranges −1999 to 1999, clustered around 0.
            this.position.Y = r.Next(2000) - (r.Next(2000));
            this.position.Z = -590;

            // DirX is 3–7. DirY is −2 to 2.
            this.direction.X = r.Next(5) + 3;
            this.direction.Y = r.Next(3) - (r.Next(3));
        }

        public override void SettingNoRotate()
        {
            //初期位置をカメラに沿った位置にする
            float _z = this.PosZ;
            this.PosZ = 0;
            // The slope angle is in degrees; the position is rotated about the origin.
            this.Position = Vector3.Transform(this.Position - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            this.PosZ = _z;
            this.Direction = Vector3.Transform(this.Direction - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));

        }

        //オーバーライド
        public override bool Update(float _angle)
        {
            this.RotZ = -_angle;
            useTime++;
            // useTime reaches 5 and resets, so each texture shows for 5 updates and a full cycle
            // takes 20.
            if (this.useTime > 4)
            {
                this.useTime = 0;
                this.texNum++;
                if (texNum > 3)
                {
                    texNum = 0;
                }
                this.SetUseTexture((TextureName)(byte)((byte)TextureName.Toki01 + texNum));
            }

            // X is subtracted, so the positive DirX moves the sprite toward −X. At speed 3 from
            // 2300 it passes −2400 after about 1567 updates.
            this.PosX -= this.DirX;
            this.PosY += this.DirY;

            if (this.PosY < -2400 || this.PosY > 2400 || this.PosX < -2400 || this.PosX > 2400)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        //オーバーライド
        public override bool UpdateNoRotate(float _addAngleRadian)
        {
            useTime++;
            if (this.useTime > 4)
            {
                this.useTime = 0;
                this.texNum++;
                if (texNum > 3)
                {
                    texNum = 0;
                }
                this.SetUseTexture((TextureName)(byte)((byte)TextureName.Toki01 + texNum));
            }


            float _z = this.PosZ;
            this.PosZ = 0;
            // The rotation accumulates over calls, so the sprite circles the origin while it also
            // drifts along its rotated direction.
            this.Position = Vector3.Transform(this.Position - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            this.PosZ = _z;
            this.Direction = Vector3.Transform(this.Direction - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));

            this.PosX -= this.DirX;
            this.PosY += this.DirY;

            if (this.PosY < -2400 || this.PosY > 2400 || this.PosX < -2400 || this.PosX > 2400)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }

}
