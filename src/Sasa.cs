/*
 * Sasa is an AsobiBase that mirrors the left-drifting objects: it spawns at a random X along Y
 * 2300 and drifts right and down, on one of three Z layers with one of the Sasa01 to Sasa03
 * textures. Direction Z is only a spin step added to RotZ through rot each frame. Both update
 * methods return true once it leaves X -3000 to 2400 or Y -2400 to 2400. UpdateNoRotate also turns
 * position and direction about Z by the radians given, after SettingNoRotate has turned them by
 * Slope's angle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Ninja360
{
    class Sasa : AsobiBase
    {
        //偦偺応偱夞摂偡傞梡
        private float rot;

        public Sasa() : base(TextureName.Sasa01)
        {
            this.ModelColor = new Vector3(0.7f, 0.7f, 0.7f);
            this.scale.X = 0.5f;
            this.scale.Y = 0.5f;

            Random r = Game1.GetObject.Random;
            //堏摦



            //墘搉
            this.direction.X = ((r.Next(10) + 1) * 0.1f);
            // With the X step above, X runs 0.1 to 1.0, always rightward, and Y -1.0 to -3.9.
            this.direction.Y = (r.Next(30) + 10) * -0.1f;
            // Spin step of 2.0 to 6.9 per frame, negated half the time.
            this.direction.Z = (r.Next(50) + 20) * 0.1f;

            if ((r.Next(2) == 0))
            {
                this.direction.Z *= -1;
            }

            //埵抲
            this.position.X = 2000 - r.Next(5000);
            // X, set just above as 2000 minus 0 to 4999, lies between -2999 and 2000.
            this.position.Y = 2300;

            // Picks one of three fixed depths with equal odds.
            int select = r.Next(3);
            switch (select)
            {
                case 0:
                    this.position.Z = -290;
                    break;
                case 1:
                    this.position.Z = -590;
                    break;
                case 2:
                    this.position.Z = -890;
                    break;
            }

            // Replaces the Sasa01 texture given to the base constructor with one of three.
            select = r.Next(3);

            switch (select)
            {
                case 0:
                    this.SetUseTexture(TextureName.Sasa01);
                    break;
                case 1:
                    this.SetUseTexture(TextureName.Sasa02);
                    break;
                case 2:
                    this.SetUseTexture(TextureName.Sasa03);
                    break;
            }
        }

        //僗儘乕僺乕儌乕僪帪偺愝掕
        public override void SettingNoRotate()
        {
            // Only X and Y are turned; Z is kept and restored, and Slope's angle is converted from
            // degrees.
            float keepZ = this.PosZ;
            this.PosZ = 0;
            this.Position = Vector3.Transform(this.Position - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            this.PosZ = keepZ;

            keepZ = this.DirZ;
            this.DirZ = 0;
            this.Direction = Vector3.Transform(this.Direction - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            this.DirZ = keepZ;
        }

        //峏怴
        public override bool Update(float _angle)
        {
            this.rot += direction.Z; //傜偡
            // With _angle 10 and rot -25, RotZ becomes -35.
            this.RotZ = -_angle + rot;


            this.PosY += DirY;
            // X grows each frame, so these objects usually leave through the bottom or the right
            // bound at 2400.
            this.PosX += DirX;

            //妋擣
            if (this.PosY < -2400 ||
                this.PosY > 2400 ||
                this.PosX < -3000 ||
                this.PosX > 2400)
            {
                return true;
            }
            return false;
        }

        //僗儘乕僺乕儌乕僪帪偺峏怴
        public override bool UpdateNoRotate(float _addAngleRadian)
        {
            this.rot += direction.Z; //傜偡
            // RotZ uses Slope's angle directly here.
            this.RotZ = -Slope.GetInstance().GetAngle() + rot;


            float keepZ = this.PosZ;
            this.PosZ = 0;
            // The same radian step turns both Position and Direction before the move is added.
            this.Position = Vector3.Transform(this.Position - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            this.PosZ = keepZ;

            keepZ = this.DirZ;
            this.DirZ = 0;
            this.Direction = Vector3.Transform(this.Direction - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            this.DirZ = keepZ;

            this.PosY += DirY;
            this.PosX += DirX;

            //妋擣
            if (this.PosY < -2400 ||
                this.PosY > 2400 ||
                this.PosX < -3000 ||
                this.PosX > 2400)
            {
                return true;
            }
            return false;
        }
        
    }
}
