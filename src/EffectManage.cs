/*
 * Keeps one shared table of Effects indexed by EffectName, created on the first GetInstance call
 * and reached afterwards through GetObject. LoadEffect must run with a ContentManager before
 * GetEffect returns anything but null, and Dispose frees whatever was loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Ninja360
{
    class EffectManage
    {

        /// <summary>
        /// Stays null until GetInstance first runs.
        /// </summary>
        private static EffectManage effectManage;
        private Effect[] effect = new Effect[(int)EffectName.EffectNum];

        private EffectManage()
        {
            for (int i = 0; i < (int)EffectName.EffectNum; i++)
            {
                this.effect[i] = null;
            }
        }

        //弶夞偺傒宲傃弌偡
        public static EffectManage GetInstance()
        {
            if (EffectManage.effectManage == null)
            {
                EffectManage.effectManage = new EffectManage();
            }
            return effectManage;
        }

        /// <summary>
        /// Returns the shared instance without creating it, so it gives null if GetInstance has
        /// never been called.
        /// </summary>
        public static EffectManage GetObject()
        {
            return EffectManage.effectManage;
        }


        //僼僅儞僩儘乕僪
        public void LoadEffect(ContentManager _content)
        {
            // Only Skin is loaded; any other EffectName reads back as null from GetEffect.
            this.effect[(int)EffectName.Skin] = _content.Load<Effect>("Effect/skinFX");
            
        }

        //僼僅儞僩庢摼
        public Effect GetEffect(EffectName _name)
        {
            // Casting to int lets out-of-range values, including EffectNum itself, return null
            // instead of throwing an index exception.
            if ((int)_name < 0 || (int)_name >= (int)EffectName.EffectNum)
            {
                return null;
            }

            if (this.effect[(int)_name] == null)
            {
                return null;
            }
            return this.effect[(int)_name];
        }

        /// <summary>
        /// Disposes each slot that holds an Effect and skips empty slots.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < (int)EffectName.EffectNum; i++)
            {
                if (this.effect[i] != null)
                {
                    this.effect[i].Dispose();
                }
            }
        }
    }
}
