/*
 * Plays a short peeking animation for a figure placed at one of twenty random spots. It walks
 * forward while flipping between two frames, pauses and switches to a third frame twice, walks
 * back the same distance, and then reports that it should be removed. Update only turns the sprite
 * against the given angle. SettingNoRotate and UpdateNoRotate instead carry the position and
 * walking direction around the Z axis. Both updates advance the same state and useTime counters
 * through the same step schedule.
 */
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class NozokiNinja:AsobiBase
    {
        /// <summary>
        /// Animation step, 0 to 14. A step ends when useTime passes its limit, which resets useTime
        /// to 0 and moves to the next step.
        /// </summary>
        byte state;

        /// <summary>
        /// コンストラクタです。
        /// 適当な位置に現れます。
        /// </summary>
        public NozokiNinja()
            : base(TextureName.NozokiNinja01)
        {
            //とりあえず斜面より少し上に作って...
            System.Random r = Game1.GetObject.Random;

            // Four X choices and five Y choices give twenty possible start spots, all at the same
            // Z.
            switch (r.Next(4))
            {
                case 0:
                    PosX = 614;
                    break;

                case 1:
                    PosX = 126;
                    break;

                case 2:
                    PosX = -224;
                    break;

                case 3:
                    PosX = -498;
                    break;
            }
            switch (r.Next(5))
            {
                case 0:
                    PosY = 826;
                    break;

                case 1:
                    PosY = 496;
                    break;

                case 2:
                    PosY = 126;
                    break;

                case 3:
                    PosY = -350;
                    break;

                case 4:
                    PosY = -756;
                    break;
            }

            PosZ = -304;

            state = 0;
        }

        /// <summary>
        /// 回らない坂で使用する場合の設定関数。
        /// </summary>
        public override void SettingNoRotate()
        {
            // Rotates the random start point about the Z axis by the slope's angle, which is given
            // in degrees, and saves and restores PosZ so the depth is unchanged. With an angle of
            // 90, a start of (614, 126) becomes about (-126, 614).
            float temp = PosZ;
            PosZ = 0;
            Position = Vector3.Transform(Position-Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            PosZ = temp;

            // The walking direction starts as +X and gets the same rotation, so at 90 degrees it
            // points along +Y. UpdateNoRotate moves along this vector.
            Direction = Vector3.Transform(Vector3.Right, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
        }

        /// <summary>
        /// 更新処理関数です。
        /// 消えたことがわかるようにbool型を返しています。
        /// </summary>
        /// <returns>消える時ならtrueを
        /// 消えてなければfalseを返却します。</returns>
        public override bool Update(float _angle)
        {
            // useTime is counted up before the check. Once it has been reset to 0, a limit of 2
            // holds a step for 3 calls and a limit of 30 holds it for 31 calls.
            useTime++;
            //行動状態が0～14であって欲しい。
            switch (state)
            {
                // Steps 0 to 4 walk 2 units per call while alternating frames 02 and 01. At 3
                // calls each, that is 30 units forward.
                case 0:
                    PosX += 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 1:
                    PosX += 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 2:
                    PosX += 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 3:
                    PosX += 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 4:
                    PosX += 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                // Steps 5 to 8 stand still. They show frame 02 for 31 calls, frame 03 for 3, frame
                // 02 for 31, and frame 03 for 3.
                case 5:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.NozokiNinja03);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 6:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 7:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.NozokiNinja03);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 8:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                // Steps 9 to 13 walk back 2 units per call for the same 15 calls, so X returns to
                // where the walk began.
                case 9:
                    PosX -= 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 10:
                    PosX -= 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 11:
                    PosX -= 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 12:
                    PosX -= 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 13:
                    PosX -= 2;
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                // The last step waits 3 more calls before returning true. Counting from useTime 0,
                // the whole run takes 101 calls.
                case 14:
                    if (useTime > 2)
                    {
                        return true;
                    }
                    break;
            }
            // RotZ is set to the negative of the given angle on every call that does not end the
            // animation; the call that returns true skips it.
            RotZ = -_angle;

            return false;
        }

        /// <summary>
        /// 回らない坂で使用する場合の更新関数。
        /// </summary>
        /// <returns>消える時ならtrueを
        /// 消えてなければfalseを返却します。</returns>
        public override bool UpdateNoRotate(float _addAngleRadian)
        {
            // Uses the same step schedule and timing as Update, but movement follows Direction
            // instead of the X axis. The walk therefore stays along whatever line SettingNoRotate
            // and earlier calls have rotated it to.
            useTime++;
            //行動状態が0～14であって欲しい。
            switch (state)
            {
                case 0:
                    // Direction is changed only by rotations of a unit vector, so each call moves
                    // the figure 2 units.
                    Position += Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 1:
                    Position += Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 2:
                    Position += Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 3:
                    Position += Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 4:
                    Position += Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 5:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.NozokiNinja03);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 6:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 7:
                    if (useTime > 30)
                    {
                        SetUseTexture(TextureName.NozokiNinja03);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 8:
                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 9:
                    Position -= Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 10:
                    Position -= Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 11:
                    Position -= Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 12:
                    Position -= Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja02);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 13:
                    Position -= Direction * 2;

                    if (useTime > 2)
                    {
                        SetUseTexture(TextureName.NozokiNinja01);
                        useTime = 0;
                        state++;
                    }
                    break;

                case 14:
                    if (useTime > 2)
                    {
                        return true;
                    }
                    break;
            }

            // After the step, the position is rotated about Z by this call's added angle in
            // radians, with PosZ saved and restored. For example, an added angle of pi/2 takes
            // (10, 0) to about (0, 10).
            float temp = PosZ;
            PosZ = 0;
            Position = Vector3.Transform(Position - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            PosZ = temp;

            // Direction gets the same rotation so the next movement stays aligned with the rotated
            // position. The call that returns true skips both rotations.
            Direction = Vector3.Transform(Direction, Matrix.CreateRotationZ(_addAngleRadian));

            return false;
        }
    }
}
