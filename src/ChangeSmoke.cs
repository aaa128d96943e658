/*
 * Runs one short-lived smoke billboard. Setting places and shows it, Update ages it once per
 * frame, and EndUse hides it so its pool slot can be taken again. Setting raises the puff 25 units
 * along the player's up vector from the given point. For indices 1 to 4 it then pushes the puff
 * out in a direction turned by the current slope angle, so five puffs with indices 0 to 4 form one
 * spread.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class ChangeSmoke : Billboard
    {
        bool isUse;
        byte useTime;

        public ChangeSmoke()
            : base(TextureName.KemuriAto)
        {
            isUse = false;
            ModelColor = new Vector3(1, 1, 1);
        }

        public void Update()
        {
            useTime++;
            // useTime is incremented first, so growth runs on counts 1 to 14 and the puff ends on
            // the 15th call. Fading starts at count 4, giving 11 fades: 0.9999 × 0.75^11 ≈ 0.042
            // before EndUse zeroes Alpha.
            if (useTime < 15)
            {
                if (useTime > 3)
                {
                    Alpha *= 0.75f;
                }
                SclX *= 1.01f;
                SclY *= 1.01f;
            }
            else
            {
                EndUse();
            }
        }

        //------------使用の終了--------------//
        public void EndUse()
        {
            useTime = 0;
            isUse = false;
            Alpha = 0;
            scale = Vector3.Zero;
        }

        public void Setting(Vector3 _pos, int _n)
        {
            useTime = 0;
            position = _pos;
            Alpha = 0.9999f;
            scale.X = 0.6f;
            scale.Y = 0.6f;
            scale.Z = 1;
            RotZ = Game1.GetObject.Random.Next(360);
            isUse = true;

            float slopeAngle = Slope.GetInstance().GetAngle();
            Vector3 vec = Vector3.Up;
            Vector3 upVec = Player.GetInstance().ActionFacade.UpVector;

            position += upVec * 25;

            // Index 0 stays at the raised point. 1 and 4 push 25 units along the slope-rotated up
            // vector and its 270° turn, while 2 and 3 push 15 units at 90° and 180°. Any other
            // index keeps Vector3.Up, a one-unit nudge.
            switch (_n)
            {
                case 0:
                    vec = Vector3.Zero;
                    break;
                case 1:
                    vec = Vector3.Transform(vec, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle))) * 25;
                    break;
                case 2:
                    vec = Vector3.Transform(vec, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle + 90))) * 15;
                    break;
                case 3:
                    vec = Vector3.Transform(vec, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle + 180))) * 15;
                    break;
                case 4:
                    vec = Vector3.Transform(vec, Matrix.CreateRotationZ(MathHelper.ToRadians(slopeAngle + 270))) * 25;
                    break;
            }

            position += vec;
            PosZ = 51;
        }

        public void Draw()
        {
            Draw(true);
        }

        //---------------使用の確認-------------//
        public bool IsUse
        {
            get { return isUse; }
        }
    }
}
