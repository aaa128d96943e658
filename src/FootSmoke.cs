using Microsoft.Xna.Framework;

namespace Ninja360
{
    // ▼足からの煙エフェクトクラス ---------------------------------------------------
    class FootSmoke : Billboard
    {
        /// <summary>
        /// Pooled effect: callers check IsUse to find a free instance before calling Setting.
        /// </summary>
        private bool isUse;
        private byte useTime;

        public FootSmoke()
            : base(TextureName.KemuriAto)
        {
            isUse = false;
            ModelColor = new Vector3(1f, 1f, 1f);
        }

        public void Update()
        {
            // useTime is a byte and is reset at 50, so it never overflows.
            useTime++;

            // Lasts 49 frames. Alpha falls to 0.9^49 ≈ 0.006 and scale grows by 1.03^49 ≈ 4.3,
            // taking 0.2 to about 0.85.
            if (useTime < 50)
            {
                Alpha *= 0.9f;
                SclX *= 1.03f;
                SclY *= 1.03f;
                RotZ *= 0.9f;
            }
            else
            {
                EndUse();
            }
        }

        public void EndUse()
        {
            useTime = 0;

            isUse = false;

            Alpha = 0;
            // Zero scale keeps it invisible even if it is drawn while unused.
            scale = Vector3.Zero;
        }

        public void Setting(Vector3 _pos)
        {
            useTime = 0;

            position = _pos;

            // Just under 1, so the multiplicative fade starts from fully opaque.
            Alpha = 0.9999f;

            scale.X = 0.2f;
            scale.Y = 0.2f;
            scale.Z = 1;

            // RotZ decays by 0.9 per frame from 359, so the puff unwinds its rotation as it fades.
            RotZ = 359f;

            isUse = true;
        }

        public void Draw()
        {
            Draw(true);
        }

        public bool IsUse
        {
            get { return isUse; }
        }

    }
}
