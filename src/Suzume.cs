/*
 * A background sprite that enters from the left edge at a random height and moves in a straight
 * line, cycling through four textures. Update moves it while facing -_angle. UpdateNoRotate
 * instead turns its position and heading about the origin by an added angle each frame, and
 * SettingNoRotate applies the current Slope angle once. Both updates return true once it leaves
 * the ±2400 square.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360 // 名前空間宣言
{
    // 雀クラス  - 背景
    class Suzume : AsobiBase
    {
        private byte texNum;

        public Suzume() // コンストラクタ
            : base(TextureName.Suzume01)
        {
            scale.X = .6f;
            scale.Y = .6f;
            Random rand = Game1.GetObject.Random;
            position.X = -2300;
            // The difference of two draws gives Y from -1999 to 1999, favouring the middle; X
            // speed is 3 to 7 and Y speed is -2 to 2.
            position.Y = rand.Next(2000) - rand.Next(2000);
            position.Z = -580;
            direction.X = rand.Next(5) + 3;
            direction.Y = rand.Next(3) - rand.Next(3);
        }

        // 現在の傾きに合わせて位置と向きを回転させる
        public override void SettingNoRotate()
        {
            float z = PosZ;
            PosZ = 0.0f;
            Position = Vector3.Transform(Position - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
            PosZ = z;
            Direction = Vector3.Transform(Direction - Vector3.Zero, Matrix.CreateRotationZ(MathHelper.ToRadians(Slope.GetInstance().GetAngle())));
        }

        // 雀を更新する
        // 戻り値： true -> 移動限界          　false -> 移動限界でない
        public override bool Update(float _angle)
        {
            RotZ = -_angle;
            useTime++;
            // useTime counts to 3 before the texture advances, and texNum cycles 0, 1, 2, 3, so
            // Suzume01 and the three TextureName values after it are used in turn.
            if(useTime > 2)
			{
                useTime = 0;
                texNum++;
				if(texNum > 3)
				{
                    texNum = 0;
				}
                SetUseTexture((TextureName)((byte)TextureName.Suzume01 + texNum));
			}
            PosX += DirX;
            PosY += DirY;
            if(PosY < -2400 || PosY > 2400 || PosX < -2400 || PosX > 2400)
            {
                return true;
            }
            return false;
        }

        // 雀を更新する（位置と向きを回転させる）
        // 戻り値： true -> 移動限界          　false -> 移動限界でない
        public override bool UpdateNoRotate(float _addAngleRadian)
        {
            useTime++;
            if (useTime > 2)
            {
                useTime = 0;
                texNum++;
                if (texNum > 3)
                {
                    texNum = 0;
                }
                SetUseTexture((TextureName)((byte)TextureName.Suzume01 + texNum));
            }
            float z = PosZ;
            PosZ = 0.0f;
            Position = Vector3.Transform(Position - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            PosZ = z;
            Direction = Vector3.Transform(Direction - Vector3.Zero, Matrix.CreateRotationZ(_addAngleRadian));
            PosX += DirX;
            PosY += DirY;
            if (PosY < -2400 || PosY > 2400 || PosX < -2400 || PosX > 2400)
            {
                return true;
            }
            return false;
        }
    }
}
