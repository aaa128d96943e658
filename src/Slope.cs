/*
 * Keeps the world tilt. changeAngle is the target in degrees, set by AddAngle or SetAngle, and
 * Update eases nowAngle toward it by 13% of the remaining gap per frame, taking the shorter way
 * round. GetAngle gives the eased angle, GetAngle2 the target, and GetAddAngle and
 * GetAddAngleRadian the last step.
 */
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class Slope
    {
        float nowAngle = 0;//今の傾き
        float changeAngle;
        float addAngle;

        float addAngleRad = 0;//ラジアンで足す傾き値

        static Slope slope;

        public static Slope GetInstance()
        {
            if (slope == null)
            {
                slope = new Slope();
            }
            return slope;
        }

        private Slope(){
            nowAngle = 0;
        }

        /// <summary>
        /// 引いた分足した分の傾き値を変える
        /// </summary>
        public void AddAngle(float _angle)
        {
            changeAngle += _angle;
            // Past ±360, both angles shift by 360 together, which keeps the target within range
            // without changing the gap Update closes.
            if (changeAngle > 360)//+ve計算
            {
                changeAngle -= 360;
                nowAngle -= 360;
            }
            else if (changeAngle < -360)//-ve計算
            {
                changeAngle += 360;
                nowAngle += 360;
            }
        }

        public void Update()
        {
            float a=0;

            // Shifting nowAngle by 360 brings the gap into −180 to 180. Example: target 10 and
            // current 350 give −340, which becomes 20 with current −10, so the step is 2.6 and
            // nowAngle ends at −7.4.
            a = changeAngle - nowAngle;
            //-180度から180度を作る
            if (a >= 180)
            {
                a -= 360;
                nowAngle += 360;
            }
            else if (a <= -180)
            {
                a += 360;
                nowAngle -= 360;
            }

            addAngle = a * 0.13f;
            nowAngle += addAngle;
            addAngleRad = MathHelper.ToRadians(addAngle);
        }

        /// <summary>
        /// 再スタートで少し傾きを正面へ持っていく
        /// </summary>
        public void UpdateRestart()
        {
            float a = 0;

            a = changeAngle - nowAngle;
            //-180度から180度を作る
            if (a >= 180)
            {
                a -= 360;
                nowAngle += 360;
            }
            else if (a <= -180)
            {
                a += 360;
                nowAngle -= 360;
            }

            // Covers 80% of the gap at once and leaves addAngle and addAngleRad unchanged.
            nowAngle += a * 0.8f;
        }

        public float GetAngle()
        {
            return nowAngle;
        }

        public float GetAngle2()
        {
            return changeAngle;
        }

        public float GetAddAngle()
        {
            return addAngle;
        }

        public float GetAddAngleRadian()
        {
            return addAngleRad;
        }

        public void SetAngle(float _a)
        {
            changeAngle = _a;
            if (changeAngle > 360)//+ve計算
            {
                changeAngle -= 360;
                nowAngle -= 360;
            }
            else if (changeAngle < -360)
            {
                changeAngle += 360;
                nowAngle += 360;
            }
        }

        public void Reset()
        {
            nowAngle = changeAngle = 0;
        }
    }
}
