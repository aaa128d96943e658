/*
 * A reusable smoke puff whose IsUse flag tells its owner whether the slot is busy. Setting
 * activates it near a given position and plays a sound. It lifts the puff 25 units along the
 * player's up vector and then offsets it in one of five slope-relative directions. Each Update
 * grows the puff by 1% and, after frame 30, fades it by 10%. At frame 100 EndUse hides and frees
 * it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    internal class AwaySmoke : Billboard
    {
        private bool isUse;
        private byte useTime;

        public AwaySmoke()
            : base(TextureName.KemuriAto)
        {
            this.isUse = false;
            this.ModelColor = new Vector3(1.0f, 1.0f, 1.0f);

        }

        public void Update()
        {
            this.useTime++;
            // Growth runs on frames 1 to 99, taking the scale from 0.6 to about 0.6 × 1.01^99 ≈
            // 1.61. Fading on frames 31 to 99 leaves alpha near 0.9999 × 0.9^69 ≈ 0.0007.
            if (this.useTime < 100)
            {
                if (this.useTime > 30)
                {
                    this.Alpha *= 0.9f;
                }
                this.SclX *= 1.01f;
                this.SclY *= 1.01f;
            }
            else
            {
                this.EndUse();
            }
        }

        public void EndUse()
        {
            this.useTime = 0;
            this.isUse = false;
            this.Alpha = 0;
            // Zero scale and alpha keep a freed puff invisible even if it is still drawn.
            this.scale = Vector3.Zero;
        }

        /// <summary>
        /// Values of _n give these offsets: 0 gives none, 1 and 4 give 25 units along slope-rotated
        /// up at 0° and 270°, and 2 and 3 give 15 units at 90° and 180°. Any other value keeps the
        /// unit Up vector as the offset.
        /// </summary>
        public void Setting(Vector3 _pos, int _n)
        {
            Sound.GetObject().PlaySE(SeID.Away);
            this.useTime = 0;
            this.position = _pos;
            this.Alpha = 0.9999f;
            this.scale.X = 0.6f;
            this.scale.Y = 0.6f;
            this.scale.Z = 1;
            this.RotZ = Game1.GetObject.Random.Next(360);
            this.isUse = true;

            float slopeAngle = Slope.GetInstance().GetAngle();
            Vector3 addPos = Vector3.Up;
            Vector3 upVec = Player.GetInstance().ActionFacade.UpVector;
            this.position += upVec * 25;

            switch (_n)
            {
                case 0:
                    addPos = Vector3.Zero;
                    break;
                case 1:
                    addPos = Vector3.Transform(addPos, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle))) * 25;
                    break;
                case 2:
                    addPos = Vector3.Transform(addPos, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle+ 90))) * 15;
                    break;
                case 3:
                    addPos = Vector3.Transform(addPos, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle + 180))) * 15;
                    break;
                case 4:
                    addPos = Vector3.Transform(addPos, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle + 270))) * 25;
                    break;
            }
            this.position += addPos;
            // Depth is forced to 51 whatever _pos.Z was.
            this.PosZ = 51f;
        }


        public void Draw()
        {
            this.Draw(true);
        }

        public bool IsUse
        {
            get { return this.isUse; }
        }

    }

}
