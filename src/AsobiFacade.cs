/*
 * Keeps the ambient background objects in one shared list. AddAsobi or AddAsobiNoRotate spawns
 * them at random by BackID. Update or UpdateNoRotate advances each object with the current slope
 * angle and drops any whose update returns true. Draw then renders the objects that remain. The
 * rotating and non-rotating methods work as pairs: objects added by AddAsobiNoRotate have had
 * SettingNoRotate applied and are meant to be advanced with UpdateNoRotate. All access goes
 * through the lazily created single instance, and Reset empties the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360 {
    class AsobiFacade {
        /// <summary>
        /// Live objects; an entry leaves only when its update returns true or when Reset runs.
        /// </summary>
        private List<AsobiBase> asobiList;
        private static AsobiFacade asobiFacade;
        /// <summary>
        /// Creates the shared instance on first use, so the list persists until Reset is called.
        /// </summary>
        public static AsobiFacade GetInstance() {
            if (asobiFacade == null) {
                asobiFacade = new AsobiFacade();
            }
            return asobiFacade;
        }
        private AsobiFacade() {
            // Starts with room for 60 entries; the list still grows past that if more objects are
            // spawned.
            asobiList = new List<AsobiBase>(60);

            asobiList.Clear();
        }

        public void Update() {
            if (asobiList.Count > 0) {
                // The angle is read once per call and passed to every object, so all of them see
                // the same slope value.
                float angle = Slope.GetInstance().GetAngle();
                for (int i = 0; i < asobiList.Count; i++) {
                    // A true result means the object is finished and leaves the list.
                    if (asobiList[i].Update(angle)) {
                        // The element that slides into slot i is updated next, in this frame.
                        asobiList.Remove(this.asobiList[i--]);
                    }
                }
            }
        }
        public void UpdateNoRotate() {
            if (asobiList.Count > 0) {
                // This path passes the additive angle in radians instead of GetAngle's value;
                // removal works the same way as in Update.
                float angle = Slope.GetInstance().GetAddAngleRadian();
                for (int i = 0; i < asobiList.Count; i++) {
                    if (asobiList[i].UpdateNoRotate(angle)) {
                        asobiList.Remove(this.asobiList[i--]);
                    }
                }
            }
        }
        //背景の種類から、中に入っているものを追加
        public void AddAsobi(BackID _back) {
            // Each call rolls independent chances, so several objects can appear at once.
            // Random.Next(n) == 0 succeeds with probability 1/n, e.g. 1 in 50 per call for Kouyou.
            // Any other BackID adds nothing.
            switch (_back) {
                case BackID.Jounai://城内
                    if (Game1.GetObject.Random.Next(400) == 0) {
                        NozokiNinja ni = new NozokiNinja();
                        asobiList.Add(ni);
                    }
                    if (Game1.GetObject.Random.Next(300) == 0) {
                        KakureNinja ni = new KakureNinja();
                        asobiList.Add(ni);
                    }
                    break;
                case BackID.Shiro://城外
                    if (Game1.GetObject.Random.Next(500) == 0) {
                        Toki to = new Toki();
                        asobiList.Add(to);
                    }
                    if (Game1.GetObject.Random.Next(400) == 0) {
                        Suzume su = new Suzume();
                        asobiList.Add(su);
                    }
                    if (Game1.GetObject.Random.Next(500) == 0) {
                        Tako ta = new Tako();
                        asobiList.Add(ta);
                    }
                    break;
                case BackID.Kouyou://紅葉
                    if (Game1.GetObject.Random.Next(50) == 0) {
                        Kaede kaede = new Kaede();
                        asobiList.Add(kaede);
                    }
                    break;
                case BackID.Chikurin://竹林
                    if (Game1.GetObject.Random.Next(50) == 0) {
                        Sasa sasa = new Sasa();
                        asobiList.Add(sasa);
                    }
                    break;
            }
        }
        //Rotateを利用しない場合の背景の種類から
        //中に入っているものを追加
        public void AddAsobiNoRotate(BackID _back) {
            // The odds match AddAsobi, but SettingNoRotate is applied before the object enters the
            // list, so its first update already uses the non-rotating setup.
            switch (_back) {
                case BackID.Jounai://城内
                    if (Game1.GetObject.Random.Next(400) == 0) {
                        NozokiNinja ni = new NozokiNinja();
                        ni.SettingNoRotate();
                        asobiList.Add(ni);
                    }
                    if (Game1.GetObject.Random.Next(300) == 0) {
                        KakureNinja ni = new KakureNinja();
                        ni.SettingNoRotate();
                        asobiList.Add(ni);
                    }
                    break;
                case BackID.Shiro://城外
                    if (Game1.GetObject.Random.Next(500) == 0) {
                        Toki to = new Toki();
                        to.SettingNoRotate();
                        asobiList.Add(to);
                    }
                    if (Game1.GetObject.Random.Next(400) == 0) {
                        Suzume su = new Suzume();
                        su.SettingNoRotate();
                        asobiList.Add(su);
                    }
                    if (Game1.GetObject.Random.Next(500) == 0) {
                        Tako ta = new Tako();
                        ta.SettingNoRotate();
                        asobiList.Add(ta);
                    }
                    break;
                case BackID.Kouyou://紅葉
                    if (Game1.GetObject.Random.Next(50) == 0) {
                        Kaede kaede = new Kaede();
                        kaede.SettingNoRotate();
                        asobiList.Add(kaede);
                    }
                    break;
                case BackID.Chikurin://竹林
                    if (Game1.GetObject.Random.Next(50) == 0) {
                        Sasa sasa = new Sasa();
                        sasa.SettingNoRotate();
                        asobiList.Add(sasa);
                    }
                    break;
            }
        }

        public void Draw() {
            //まだロードが始まっていなければ
            if (!Stage.GetInstance().IsCreate) {
                var device = Game1.GetObject.GraphicsDevice;
                // GraphicsDevice state persists between draws, so depth testing and
                // non-premultiplied alpha blending are set explicitly before the objects render.
                device.DepthStencilState = DepthStencilState.Default;
                device.BlendState = BlendState.NonPremultiplied;
                for (int i = 0; i < asobiList.Count; i++) {
                    asobiList[i].Draw(true);
                }
            }
        }
        public void Reset() {
            // Drops every object at once without running their updates.
            asobiList.Clear();
        }
    }
}
