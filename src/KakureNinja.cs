/*
 * A sprite that plays a fixed animation from texture KakureNinja01 up to 06 and back to 01, then
 * reports that it has finished. It starts at a random X and Y, with a fixed Z and a scale of 1.5.
 * On each frame the caller uses either Update, which sets the sprite's own Z rotation, or
 * UpdateNoRotate, which rotates its position about the Z axis instead. Both share the state step
 * and the base class's useTime counter, and both return true once the sequence ends.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class KakureNinja : AsobiBase
    {
        /// <summary>
        /// Animation step, 0 to 12. Each step waits a number of calls, swaps the texture and moves
        /// to the next step.
        /// </summary>
        byte state;

        /// <summary>
        /// Starts on texture KakureNinja01, which is the texture shown during step 0.
        /// </summary>
        public KakureNinja()
            : base(TextureName.KakureNinja01)
        {
            scale.X = 1.5f;
            scale.Y = 1.5f;

            Random rand = Game1.GetObject.Random;
            // Difference of two Next(1000) draws, so each coordinate is an integer from -999 to
            // 999, weighted toward 0.
            position.X = rand.Next(1000) - rand.Next(1000);
            position.Y = rand.Next(1000) - rand.Next(1000);
            // Z is -1190 for every instance; only X and Y are random.
            position.Z = -1190f;

            state = 0;
        }


        /// <summary>
        /// Rotates the current position about the Z axis by the Slope angle, converted from degrees
        /// to radians, and puts Z back afterwards.
        /// </summary>
        public override void SettingNoRotate()
        {
            //座標保管
            float z = PosZ;
            PosZ = 0;

            //回転
            this.Position = Vector3.Transform(
                    Position - Vector3.Zero,
                    Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            
            //座標戻す
            PosZ = z;
        }


        public override bool Update(float _angle)
        {
            // useTime counts calls since the last texture change, and each step resets it to 0
            // when it advances.
            ++useTime;

            switch (state)
            {
                // Steps 0 to 3 swap to textures 02, 03, 04 and 05, each on its third call (useTime
                // > 2).
                case 0:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja02);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 1:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja03);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 2:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja04);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 3:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja05);
                        useTime = 0;
                        ++state;
                    }
                    break;
                // Steps 4 and 6 hold the current texture for 31 calls (useTime > 30) before
                // swapping. Texture 05 therefore shows for 31 calls and 06 for 3, and this happens
                // twice in a row.
                case 4:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.KakureNinja06);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 5:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja05);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 6:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.KakureNinja06);
                        useTime = 0;
                        ++state;
                    }
                    break;
                // Steps 7 to 11 step back from 05 to 01, three calls each.
                case 7:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja05);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 8:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja04);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 9:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja03);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 10:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja02);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 11:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja01);
                        useTime = 0;
                        ++state;
                    }
                    break;
                // Counting from a zero useTime, the 95th call lands here: eleven 3-call steps plus
                // two 31-call steps, 33 + 62 = 95. Returning true skips the RotZ line on that
                // call. The state is not reset, so later calls also return true while useTime
                // keeps rising.
                case 12:
                    if (useTime > 2)
                        return true;
                    break;
            }

            // Runs on every call that does not finish the sequence, so the sprite's Z rotation
            // follows the negated angle each time.
            RotZ = -_angle;

            return false;
        }


        /// <summary>
        /// Same timing and textures as Update; only the step after the switch differs.
        /// </summary>
        public override bool UpdateNoRotate(float _addAngleRadian)
        {
            ++useTime;

            switch (state)
            {
                case 0:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja02);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 1:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja03);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 2:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja04);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 3:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja05);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 4:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.KakureNinja06);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 5:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja05);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 6:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.KakureNinja06);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 7:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja05);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 8:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja04);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 9:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja03);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 10:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja02);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 11:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.KakureNinja01);
                        useTime = 0;
                        ++state;
                    }
                    break;
                case 12:
                    if (useTime > 2)
                        return true;
                    break;
            }


            //座標保管
            float z = PosZ;
            PosZ = 0;

            //回転
            this.Position = Vector3.Transform(
                    Position - Vector3.Zero,
                    Matrix.CreateRotationZ(_addAngleRadian));
            
            //座標戻す
            PosZ = z;

            return false;
        }
    }
}
