/*
 * Owns fixed pools of foot, away and change smoke effects, built once with the singleton, and
 * drives them. The Add methods start effects, Update and Draw3D touch only pieces whose IsUse is
 * true, and the two Reset methods end them.
 */
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class EffectFacade
    {
        FootSmoke[] fSmoke;
        AwaySmoke[] aSmoke;
        ChangeSmoke[] cSmoke;

        static EffectFacade effectFacade;

        public static EffectFacade GetInstance()
        {
            if (effectFacade == null)
            {
                effectFacade = new EffectFacade();
            }
            return effectFacade;
        }

        /// <summary>
        /// エフェクトファサードを作る
        /// </summary>
        private EffectFacade()
        {
            // Each pool holds five pieces, so at most five effects of each kind can be active at
            // once.
            fSmoke = new FootSmoke[5];
            for (int i = 0; i < fSmoke.Length; i++)
            {
                fSmoke[i] = new FootSmoke();
            }
            aSmoke = new AwaySmoke[5];
            for (int i = 0; i < aSmoke.Length; i++)
            {
                aSmoke[i] = new AwaySmoke();
            }
            cSmoke = new ChangeSmoke[5];
            for (int i = 0; i < cSmoke.Length; i++)
            {
                cSmoke[i] = new ChangeSmoke();
            }
        }

        /// <summary>
        /// 各エフェクトの更新
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < fSmoke.Length; i++)
            {
                if (fSmoke[i].IsUse)
                {
                    fSmoke[i].Update();
                }
            }
            for (int i = 0; i < aSmoke.Length; i++)
            {
                if (aSmoke[i].IsUse)
                {
                    aSmoke[i].Update();
                }
            }
            for (int i = 0; i < cSmoke.Length; i++)
            {
                if (cSmoke[i].IsUse)
                {
                    cSmoke[i].Update();
                }
            }
        }

        //--------------エフェクトの追加---------------//
        public void AddFootSmoke(Vector3 _pos)
        {
            // Takes the first idle foot smoke; when all five are active, the request is dropped.
            for (int i = 0; i < fSmoke.Length; i++)
            {
                if (!fSmoke[i].IsUse)
                {
                    fSmoke[i].Setting(_pos);
                    break;
                }
            }
        }

        /// <summary>
        /// Restarts all five away smokes at once, including ones still running, passing each its
        /// index i.
        /// </summary>
        public void AddAwaySmoke(Vector3 _pos)
        {
            for (int i = 0; i < aSmoke.Length; i++)
            {
                aSmoke[i].Setting(_pos, i);
            }
        }

        /// <summary>
        /// All five change smokes restart together; ChangeSmoke uses the index to pick its
        /// direction offset, so one call makes a single five-puff burst around _pos. Calling again
        /// mid-burst restarts the whole burst.
        /// </summary>
        public void AddChangeSmoke(Vector3 _pos)
        {
            for (int i = 0; i < cSmoke.Length; i++)
            {
                cSmoke[i].Setting(_pos, i);
            }
        }

        /// <summary>
        /// エフェクトの描画
        /// </summary>
        public void Draw3D()
        {
            for (int i = 0; i < fSmoke.Length; i++)
            {
                if (fSmoke[i].IsUse)
                {
                    fSmoke[i].Draw();
                }
            }
            for (int i = 0; i < aSmoke.Length; i++)
            {
                if (aSmoke[i].IsUse)
                {
                    aSmoke[i].Draw();
                }
            }
            for (int i = 0; i < cSmoke.Length; i++)
            {
                if (cSmoke[i].IsUse)
                {
                    cSmoke[i].Draw();
                }
            }
        }

        /// <summary>
        /// Ends every piece in all three pools, whether active or not.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < fSmoke.Length; i++)
            {
                fSmoke[i].EndUse();
            }
            for (int i = 0; i < aSmoke.Length; i++)
            {
                aSmoke[i].EndUse();
            }
            for (int i = 0; i < cSmoke.Length; i++)
            {
                cSmoke[i].EndUse();
            }
        }

        /// <summary>
        /// Ends foot and change smoke but leaves away smoke running.
        /// </summary>
        public void ResetFootChange()
        {
            for (int i = 0; i < fSmoke.Length; i++)
            {
                fSmoke[i].EndUse();
            }
            for (int i = 0; i < cSmoke.Length; i++)
            {
                cSmoke[i].EndUse();
            }
        }
    }
}
