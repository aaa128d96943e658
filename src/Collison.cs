/*
 * Tests whether two GameObjects collide by treating each as a sphere around its Position with its
 * Radius; they hit when the centres are no farther apart than the two radii added together.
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
    /// <summary>
    /// 摉愅敾掕僋儔僗
    /// </summary>
    class Collison
    {
        //媛悓僋儔僗摨巊敿宖摨巊偺嬻娫敾掕
        public static bool IsHitSphere(GameObject _obj1, GameObject _obj2)
        {
            //彞弌価僋僩儖
            Vector3 vec = _obj1.Position - _obj2.Position;
            //敿宖偺朄偝偺帪
            float r = _obj1.Radius + _obj2.Radius;
            // Squared values avoid a square root, and equality counts as a hit: radii 10 and 5
            // give 225, so centres exactly 15 apart collide.
            if (vec.LengthSquared() <= (r * r))
            {
                return true;
            }
            return false;
        }

    }
}
