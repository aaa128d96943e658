/*
 * Holds the 3D models used for drawing and collision in one array indexed by the ModelName enum,
 * behind a lazily created single instance. LoadModel fills the stage pieces: draw models, then
 * collision models, then two final draw models. LoadBeginGame fills the two character slots
 * separately. Other code fetches models with GetModel, which returns null for any slot that is out
 * of range or not loaded yet, so the load calls must run before the models are used. GetInstance
 * creates the instance, while GetObject only returns it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Ninja360
{
    /// <summary>
    /// The array is filled in place, so a later load overwrites slots but never empties one.
    /// </summary>
    class ModelManage
    {
        /// <summary>
        /// The single shared instance; it stays null until the first GetInstance call.
        /// </summary>
        static ModelManage modelManage;

        /// <summary>
        /// Sized from the ModelNum marker, so that marker must stay the last enum member. Indexes
        /// go through a byte cast, so the model count must stay under 256.
        /// </summary>
        Model[] model = new Model[(byte)ModelName.ModelNum];


        /// <summary>
        /// Private, so GetInstance is the only way to obtain an instance.
        /// </summary>
        private ModelManage()
        {
            // Starts every slot empty; a slot becomes non-null only when one of the load methods
            // assigns it.
            for (int i = 0; i < (int)ModelName.ModelNum; ++i)
                model[i] = null;
        }

        /// <summary>
        /// Creates the instance on first use and returns that same instance on every later call.
        /// </summary>
        public static ModelManage GetInstance()
        {
            // This check is the only place the instance is made, and no code in this class changes
            // the field afterwards.
            if (modelManage == null)
                modelManage = new ModelManage();

            return modelManage;
        }

        /// <summary>
        /// Unlike GetInstance, this never creates an instance. It returns null until GetInstance
        /// has run once, so callers rely on that order.
        /// </summary>
        public static ModelManage GetObject()
        {
            return modelManage;
        }


        /// <summary>
        /// Each Load call names an asset relative to the ContentManager's root directory, without a
        /// file extension, and returns the cached object if that name was loaded before. A missing
        /// asset makes Load throw a ContentLoadException, which stops the method and leaves every
        /// later slot in the list null.
        /// </summary>
        public void LoadModel(ContentManager _content)
        {
            // Box and Billboard get no collision model in this method.
            model[(byte)ModelName.Box] = _content.Load<Model>("Model/box");
            model[(byte)ModelName.Billboard] = _content.Load<Model>("Model/billboard");

            // Draw models live under Model/Draw. Slot names mostly follow their asset names, with
            // numbered pieces using an _n suffix.
            model[(byte)ModelName.Chochin] = _content.Load<Model>("Model/Draw/chochin_1");
            model[(byte)ModelName.DeadLine1] = _content.Load<Model>("Model/Draw/deadline_1");
            model[(byte)ModelName.Ita1] = _content.Load<Model>("Model/Draw/ita_1");
            model[(byte)ModelName.Ita2] = _content.Load<Model>("Model/Draw/ita_2");
            model[(byte)ModelName.Ita3] = _content.Load<Model>("Model/Draw/ita_3");
            model[(byte)ModelName.Ita4] = _content.Load<Model>("Model/Draw/ita_4");
            model[(byte)ModelName.Ita5] = _content.Load<Model>("Model/Draw/ita_5");
            model[(byte)ModelName.Ita6] = _content.Load<Model>("Model/Draw/ita_6");
            model[(byte)ModelName.Ita7] = _content.Load<Model>("Model/Draw/ita_7");
            model[(byte)ModelName.Ita9] = _content.Load<Model>("Model/Draw/ita_9");
            model[(byte)ModelName.Ita10] = _content.Load<Model>("Model/Draw/ita_10");
            // Ita11 and Ita12 load the _s variants of their assets, and their collision slots
            // further down do the same.
            model[(byte)ModelName.Ita11] = _content.Load<Model>("Model/Draw/ita_11_s");
            model[(byte)ModelName.Ita12] = _content.Load<Model>("Model/Draw/ita_12_s");
            model[(byte)ModelName.Ita13] = _content.Load<Model>("Model/Draw/ita_13");
            model[(byte)ModelName.Ita14] = _content.Load<Model>("Model/Draw/ita_14");
            model[(byte)ModelName.Ita15] = _content.Load<Model>("Model/Draw/ita_15");
            // The Ita_s slots are a series separate from Ita1 to Ita15, backed by the ita_s_n
            // assets.
            model[(byte)ModelName.Ita_s1] = _content.Load<Model>("Model/Draw/ita_s_1");
            model[(byte)ModelName.Ita_s2] = _content.Load<Model>("Model/Draw/ita_s_2");
            model[(byte)ModelName.Ita_s3] = _content.Load<Model>("Model/Draw/ita_s_3");
            model[(byte)ModelName.Ita_s4] = _content.Load<Model>("Model/Draw/ita_s_4");
            model[(byte)ModelName.Ita_s5] = _content.Load<Model>("Model/Draw/ita_s_5");
            model[(byte)ModelName.Ita_s6] = _content.Load<Model>("Model/Draw/ita_s_6");
            model[(byte)ModelName.Ita_s7] = _content.Load<Model>("Model/Draw/ita_s_7");
            // Kaiten1 to Kaiten5 each have a draw model here and a matching collision model below.
            model[(byte)ModelName.Kaiten1] = _content.Load<Model>("Model/Draw/kaiten_1");
            model[(byte)ModelName.Kaiten2] = _content.Load<Model>("Model/Draw/kaiten_2");
            model[(byte)ModelName.Kaiten3] = _content.Load<Model>("Model/Draw/kaiten_3");
            model[(byte)ModelName.Kaiten4] = _content.Load<Model>("Model/Draw/kaiten_4");
            model[(byte)ModelName.Kaiten5] = _content.Load<Model>("Model/Draw/kaiten_5");
            // All six Mari draw models have their own slot, but the collision section loads only
            // one Mari collision model, from mari_1.
            model[(byte)ModelName.Mari1] = _content.Load<Model>("Model/Draw/mari_1");
            model[(byte)ModelName.Mari2] = _content.Load<Model>("Model/Draw/mari_2");
            model[(byte)ModelName.Mari3] = _content.Load<Model>("Model/Draw/mari_3");
            model[(byte)ModelName.Mari4] = _content.Load<Model>("Model/Draw/mari_4");
            model[(byte)ModelName.Mari5] = _content.Load<Model>("Model/Draw/mari_5");
            model[(byte)ModelName.Mari6] = _content.Load<Model>("Model/Draw/mari_6");
            model[(byte)ModelName.Maru1] = _content.Load<Model>("Model/Draw/marunuki_1");
            model[(byte)ModelName.Maru2] = _content.Load<Model>("Model/Draw/marunuki_2");
            model[(byte)ModelName.Star] = _content.Load<Model>("Model/Draw/star");
            model[(byte)ModelName.Tansu1] = _content.Load<Model>("Model/Draw/tansu_1");
            model[(byte)ModelName.Tansu2] = _content.Load<Model>("Model/Draw/tansu_2");
            model[(byte)ModelName.Tansu3] = _content.Load<Model>("Model/Draw/tansu_3");
            model[(byte)ModelName.Tansu4] = _content.Load<Model>("Model/Draw/tansu_4");
            model[(byte)ModelName.Tansu5] = _content.Load<Model>("Model/Draw/tansu_5");
            model[(byte)ModelName.Tansu6] = _content.Load<Model>("Model/Draw/tansu_6");
            // Tansu7 and Tansu8 read the katanuki_a and katanuki_b assets, so for these two the
            // slot name differs from the file name.
            model[(byte)ModelName.Tansu7] = _content.Load<Model>("Model/Draw/katanuki_a");
            model[(byte)ModelName.Tansu8] = _content.Load<Model>("Model/Draw/katanuki_b");
            model[(byte)ModelName.Tatami] = _content.Load<Model>("Model/Draw/tatami");
            // The TogeIta, TogeKaiten and TogeMaru slots read assets with the togetoge_ prefix,
            // followed by the series name.
            model[(byte)ModelName.TogeIta1] = _content.Load<Model>("Model/Draw/togetoge_ita_1");
            model[(byte)ModelName.TogeIta2] = _content.Load<Model>("Model/Draw/togetoge_ita_2");
            model[(byte)ModelName.TogeIta3] = _content.Load<Model>("Model/Draw/togetoge_ita_3");
            model[(byte)ModelName.TogeIta4] = _content.Load<Model>("Model/Draw/togetoge_ita_4");
            model[(byte)ModelName.TogeIta5] = _content.Load<Model>("Model/Draw/togetoge_ita_5");
            model[(byte)ModelName.TogeIta6] = _content.Load<Model>("Model/Draw/togetoge_ita_6");
            model[(byte)ModelName.TogeKaiten1] = _content.Load<Model>("Model/Draw/togetoge_kaiten_1");
            model[(byte)ModelName.TogeKaiten2] = _content.Load<Model>("Model/Draw/togetoge_kaiten_2");
            model[(byte)ModelName.TogeKaiten3] = _content.Load<Model>("Model/Draw/togetoge_kaiten_3");
            model[(byte)ModelName.TogeKaiten4] = _content.Load<Model>("Model/Draw/togetoge_kaiten_4");
            model[(byte)ModelName.TogeKaiten5] = _content.Load<Model>("Model/Draw/togetoge_kaiten_5");
            model[(byte)ModelName.TogeKaiten6] = _content.Load<Model>("Model/Draw/togetoge_kaiten_6");
            model[(byte)ModelName.TogeKaiten7] = _content.Load<Model>("Model/Draw/togetoge_kaiten_7");
            model[(byte)ModelName.TogeMaru1] = _content.Load<Model>("Model/Draw/togetoge_maru_1");
            model[(byte)ModelName.U1] = _content.Load<Model>("Model/Draw/u_1");
            model[(byte)ModelName.U2] = _content.Load<Model>("Model/Draw/u_2");
            model[(byte)ModelName.U3] = _content.Load<Model>("Model/Draw/u_3");
            // U1h to U3h read the u_n_harf assets.
            model[(byte)ModelName.U1h] = _content.Load<Model>("Model/Draw/u_1_harf");
            model[(byte)ModelName.U2h] = _content.Load<Model>("Model/Draw/u_2_harf");
            model[(byte)ModelName.U3h] = _content.Load<Model>("Model/Draw/u_3_harf");
            // Each draw model after this point still has its own enum slot, so the order of these
            // lines does not affect lookup.
            model[(byte)ModelName.Dai1] = _content.Load<Model>("Model/Draw/dai_1");
            model[(byte)ModelName.Daruma] = _content.Load<Model>("Model/Draw/daruma");
            // DeadLine2 to DeadLine7 continue the series begun by DeadLine1 near the top; all
            // seven have collision models below.
            model[(byte)ModelName.DeadLine2] = _content.Load<Model>("Model/Draw/deadline_2");
            model[(byte)ModelName.DeadLine3] = _content.Load<Model>("Model/Draw/deadline_3");
            model[(byte)ModelName.DeadLine4] = _content.Load<Model>("Model/Draw/deadline_4");
            model[(byte)ModelName.DeadLine5] = _content.Load<Model>("Model/Draw/deadline_5");
            model[(byte)ModelName.DeadLine6] = _content.Load<Model>("Model/Draw/deadline_6");
            model[(byte)ModelName.DeadLine7] = _content.Load<Model>("Model/Draw/deadline_7");
            // The Husuma, Kabe and Shoji slots get draw models only; no collision model is loaded
            // for them here.
            model[(byte)ModelName.Husuma1] = _content.Load<Model>("Model/Draw/husuma_1");
            model[(byte)ModelName.Husuma2] = _content.Load<Model>("Model/Draw/husuma_2");
            model[(byte)ModelName.Husuma3] = _content.Load<Model>("Model/Draw/husuma_3");
            model[(byte)ModelName.Hyotan] = _content.Load<Model>("Model/Draw/hyotan");
            model[(byte)ModelName.Ishitoro] = _content.Load<Model>("Model/Draw/ishitoro");
            model[(byte)ModelName.Kabe1] = _content.Load<Model>("Model/Draw/kabe_1");
            model[(byte)ModelName.Kabe2] = _content.Load<Model>("Model/Draw/kabe_2");
            model[(byte)ModelName.Komedawara] = _content.Load<Model>("Model/Draw/komedawara");
            model[(byte)ModelName.Kumiawase1] = _content.Load<Model>("Model/Draw/kumiawase_1");
            model[(byte)ModelName.Kumiawase2] = _content.Load<Model>("Model/Draw/kumiawase_2");
            model[(byte)ModelName.Kumiawase3] = _content.Load<Model>("Model/Draw/kumiawase_3");
            model[(byte)ModelName.Kumiawase4] = _content.Load<Model>("Model/Draw/kumiawase_4");
            model[(byte)ModelName.Kumiawase5] = _content.Load<Model>("Model/Draw/kumiawase_5");
            model[(byte)ModelName.Shoji1] = _content.Load<Model>("Model/Draw/shoji_1");
            model[(byte)ModelName.Shoji2] = _content.Load<Model>("Model/Draw/shoji_2");
            model[(byte)ModelName.Shoji3] = _content.Load<Model>("Model/Draw/shoji_3");
            model[(byte)ModelName.Shoji4] = _content.Load<Model>("Model/Draw/shoji_4");
            model[(byte)ModelName.Taiko] = _content.Load<Model>("Model/Draw/taiko");


            // Collision models live under Model/Collision and are named after their draw asset
            // plus __collision, with a double underscore. Each goes into a slot ending in
            // _Collision; the lantern's slot is named Chochin1_Collision even though its draw slot
            // is Chochin.
            model[(byte)ModelName.Chochin1_Collision] = _content.Load<Model>("Model/Collision/chochin_1__collision") ;
            model[(byte)ModelName.DeadLine1_Collision] = _content.Load<Model>("Model/Collision/deadline_1__collision");
            model[(byte)ModelName.Ita1_Collision] = _content.Load<Model>("Model/Collision/ita_1__collision");
            model[(byte)ModelName.Ita2_Collision] = _content.Load<Model>("Model/Collision/ita_2__collision");
            model[(byte)ModelName.Ita3_Collision] = _content.Load<Model>("Model/Collision/ita_3__collision");
            model[(byte)ModelName.Ita4_Collision] = _content.Load<Model>("Model/Collision/ita_4__collision" );
            model[(byte)ModelName.Ita5_Collision] = _content.Load<Model>("Model/Collision/ita_5__collision" );
            model[(byte)ModelName.Ita6_Collision] = _content.Load<Model>("Model/Collision/ita_6__collision" );
            model[(byte)ModelName.Ita7_Collision] = _content.Load<Model>("Model/Collision/ita_7__collision" );
            model[(byte)ModelName.Ita9_Collision] = _content.Load<Model>("Model/Collision/ita_9__collision" );
            model[(byte)ModelName.Ita10_Collision] = _content.Load<Model>("Model/Collision/ita_10__collision" );
            // Here the _s suffix sits before __collision, matching the draw asset names for Ita11
            // and Ita12.
            model[(byte)ModelName.Ita11_Collision] = _content.Load<Model>("Model/Collision/ita_11_s__collision" );
            model[(byte)ModelName.Ita12_Collision] = _content.Load<Model>("Model/Collision/ita_12_s__collision" );
            model[(byte)ModelName.Ita13_Collision] = _content.Load<Model>("Model/Collision/ita_13__collision" );
            model[(byte)ModelName.Ita14_Collision] = _content.Load<Model>("Model/Collision/ita_14__collision");
            model[(byte)ModelName.Ita15_Collision] = _content.Load<Model>("Model/Collision/ita_15__collision" );
            model[(byte)ModelName.Ita_s1_Collision] = _content.Load<Model>("Model/Collision/ita_s_1__collision");
            model[(byte)ModelName.Ita_s2_Collision] = _content.Load<Model>("Model/Collision/ita_s_2__collision");
            model[(byte)ModelName.Ita_s3_Collision] = _content.Load<Model>("Model/Collision/ita_s_3__collision");
            model[(byte)ModelName.Ita_s4_Collision] = _content.Load<Model>("Model/Collision/ita_s_4__collision");
            model[(byte)ModelName.Ita_s5_Collision] = _content.Load<Model>("Model/Collision/ita_s_5__collision");
            model[(byte)ModelName.Ita_s6_Collision] = _content.Load<Model>("Model/Collision/ita_s_6__collision");
            model[(byte)ModelName.Ita_s7_Collision] = _content.Load<Model>("Model/Collision/ita_s_7__collision");
            model[(byte)ModelName.Kaiten1_Collision] = _content.Load<Model>("Model/Collision/kaiten_1__collision");
            model[(byte)ModelName.Kaiten2_Collision] = _content.Load<Model>("Model/Collision/kaiten_2__collision");
            model[(byte)ModelName.Kaiten3_Collision] = _content.Load<Model>("Model/Collision/kaiten_3__collision");
            model[(byte)ModelName.Kaiten4_Collision] = _content.Load<Model>("Model/Collision/kaiten_4__collision");
            model[(byte)ModelName.Kaiten5_Collision] = _content.Load<Model>("Model/Collision/kaiten_5__collision");
            // Mari_Collision is the only collision model for the Mari pieces, loaded from
            // mari_1__collision.
            model[(byte)ModelName.Mari_Collision] = _content.Load<Model>("Model/Collision/mari_1__collision");
            model[(byte)ModelName.Maru1_Collision] = _content.Load<Model>("Model/Collision/marunuki_1__collision");
            model[(byte)ModelName.Maru2_Collision] = _content.Load<Model>("Model/Collision/marunuki_2__collision");
            model[(byte)ModelName.Star_Collision] = _content.Load<Model>("Model/Collision/star__collision" );
            model[(byte)ModelName.Tansu1_Collision] = _content.Load<Model>("Model/Collision/tansu_1__collision" );
            model[(byte)ModelName.Tansu2_Collision] = _content.Load<Model>("Model/Collision/tansu_2__collision" );
            model[(byte)ModelName.Tansu3_Collision] = _content.Load<Model>("Model/Collision/tansu_3__collision" );
            model[(byte)ModelName.Tansu4_Collision] = _content.Load<Model>("Model/Collision/tansu_4__collision" );
            model[(byte)ModelName.Tansu5_Collision] = _content.Load<Model>("Model/Collision/tansu_5__collision" );
            model[(byte)ModelName.Tansu6_Collision] = _content.Load<Model>("Model/Collision/tansu_6__collision" );
            // As with their draw slots, the Tansu7 and Tansu8 collision models come from the
            // katanuki assets.
            model[(byte)ModelName.Tansu7_Collision] = _content.Load<Model>("Model/Collision/katanuki_a__collision" );
            model[(byte)ModelName.Tansu8_Collision] = _content.Load<Model>("Model/Collision/katanuki_b__collision" );
            model[(byte)ModelName.Tatami_Collision] = _content.Load<Model>("Model/Collision/tatami__collision");
            model[(byte)ModelName.TogeIta1_Collision] = _content.Load<Model>("Model/Collision/togetoge_ita_1__collision" );
            model[(byte)ModelName.TogeIta2_Collision] = _content.Load<Model>("Model/Collision/togetoge_ita_2__collision" );
            model[(byte)ModelName.TogeIta3_Collision] = _content.Load<Model>("Model/Collision/togetoge_ita_3__collision" );
            model[(byte)ModelName.TogeIta4_Collision] = _content.Load<Model>("Model/Collision/togetoge_ita_4__collision" );
            model[(byte)ModelName.TogeIta5_Collision] = _content.Load<Model>("Model/Collision/togetoge_ita_5__collision" );
            model[(byte)ModelName.TogeIta6_Collision] = _content.Load<Model>("Model/Collision/togetoge_ita_6__collision");
            model[(byte)ModelName.TogeKaiten1_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_1__collision" );
            model[(byte)ModelName.TogeKaiten2_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_2__collision" );
            model[(byte)ModelName.TogeKaiten3_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_3__collision" );
            model[(byte)ModelName.TogeKaiten4_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_4__collision" );
            model[(byte)ModelName.TogeKaiten5_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_5__collision" );
            model[(byte)ModelName.TogeKaiten6_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_6__collision");
            model[(byte)ModelName.TogeKaiten7_Collision] = _content.Load<Model>("Model/Collision/togetoge_kaiten_7__collision" );
            model[(byte)ModelName.TogeMaru1_Collision] = _content.Load<Model>("Model/Collision/togetoge_maru_1__collision" );
            model[(byte)ModelName.U1_Collision] = _content.Load<Model>("Model/Collision/u_1__collision" );
            model[(byte)ModelName.U2_Collision] = _content.Load<Model>("Model/Collision/u_2__collision" );
            model[(byte)ModelName.U3_Collision] = _content.Load<Model>("Model/Collision/u_3__collision" );
            model[(byte)ModelName.U1h_Collision] = _content.Load<Model>("Model/Collision/u_1_harf__collision" );
            model[(byte)ModelName.U2h_Collision] = _content.Load<Model>("Model/Collision/u_2_harf__collision" );
            // Each U and U..h draw slot has a collision slot, giving six U collision models in
            // total.
            model[(byte)ModelName.U3h_Collision] = _content.Load<Model>("Model/Collision/u_3_harf__collision");
            model[(byte)ModelName.Dai1_Collision] = _content.Load<Model>("Model/Collision/dai_1__collision");
            model[(byte)ModelName.Daruma_Collision] = _content.Load<Model>("Model/Collision/daruma__collision");
            model[(byte)ModelName.DeadLine2_Collision] = _content.Load<Model>("Model/Collision/deadline_2__collision");
            model[(byte)ModelName.DeadLine3_Collision] = _content.Load<Model>("Model/Collision/deadline_3__collision");
            model[(byte)ModelName.DeadLine4_Collision] = _content.Load<Model>("Model/Collision/deadline_4__collision");
            model[(byte)ModelName.DeadLine5_Collision] = _content.Load<Model>("Model/Collision/deadline_5__collision");
            model[(byte)ModelName.DeadLine6_Collision] = _content.Load<Model>("Model/Collision/deadline_6__collision");
            model[(byte)ModelName.DeadLine7_Collision] = _content.Load<Model>("Model/Collision/deadline_7__collision");
            model[(byte)ModelName.Hyotan_Collision] = _content.Load<Model>("Model/Collision/hyotan__collision");
            model[(byte)ModelName.Ishitoro_Collision] = _content.Load<Model>("Model/Collision/ishitoro__collision");
            model[(byte)ModelName.Komedawara_Collision] = _content.Load<Model>("Model/Collision/komedawara__collision");
            model[(byte)ModelName.Kumiawase1_Collision] = _content.Load<Model>("Model/Collision/kumiawase_1__collision");
            model[(byte)ModelName.Kumiawase2_Collision] = _content.Load<Model>("Model/Collision/kumiawase_2__collision");
            model[(byte)ModelName.Kumiawase3_Collision] = _content.Load<Model>("Model/Collision/kumiawase_3__collision");
            model[(byte)ModelName.Kumiawase4_Collision] = _content.Load<Model>("Model/Collision/kumiawase_4__collision");
            model[(byte)ModelName.Kumiawase5_Collision] = _content.Load<Model>("Model/Collision/kumiawase_5__collision");
            // Taiko_Collision ends the collision list. Any ModelName slot not named in either load
            // method stays null.
            model[(byte)ModelName.Taiko_Collision] = _content.Load<Model>("Model/Collision/taiko__collision");

            // Item1 and CheckPoint are drawn from koban and kakeziku; neither gets a collision
            // model here.
            model[(byte)ModelName.Item1] = _content.Load<Model>("Model/Draw/koban");
            model[(byte)ModelName.CheckPoint] = _content.Load<Model>("Model/Draw/kakeziku");
        }

        /// <summary>
        /// Loads the character models apart from the stage set; GetModel returns null for Chara and
        /// Chara2 until this has run.
        /// </summary>
        public void LoadBeginGame(ContentManager _content)
        {
            // Calling this again fills the same slots, and ContentManager returns the cached
            // object for a name it has already loaded.
            model[(byte)ModelName.Chara] = _content.Load<Model>("Model/Charactor/G-ninzya");
            // This path sits directly under Model, not in the Charactor folder used on the line
            // above.
            model[(byte)ModelName.Chara2] = _content.Load<Model>("Model/G-ninya-rakkasan");
        }


        /// <summary>
        /// Returns the loaded model for a slot, or null. ModelNum itself and any value past it
        /// count as out of range.
        /// </summary>
        public Model GetModel(ModelName _name)
        {
            // Guards the array index. ModelNum is one past the last slot, and a negative enum
            // value cast to byte would wrap to a large index.
            if (_name < 0 || _name >= ModelName.ModelNum) return null;
            // An unloaded slot and an out-of-range name both give null, so callers cannot tell the
            // two apart from the result.
            if (model[(byte)_name] == null) return null;

            // Both checks have passed, so the result here is never null.
            return model[(byte)_name];
        }
    }
}
