using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// <summary>
    /// Lazily created singleton holding every texture, indexed by TextureName; the array length is
    /// TextureName.TextureMax, so each entry below must stay under it.
    /// </summary>
    class TextureManage
    {
        static TextureManage textureManage;
        /// <summary>
        /// Indices are cast through byte, so TextureName values above 255 would wrap and address
        /// the wrong slot.
        /// </summary>
        Texture[] texture = new Texture[(byte)TextureName.TextureMax];
        private TextureManage()
        {
            // Every slot starts null; GetTexture relies on null meaning "not loaded yet".
            for (int i = 0; i < (byte)TextureName.TextureMax; i++)
            {
                texture[i] = null;
            }
        }
        /// <summary>
        /// Creates the instance on first call; not guarded for concurrent first calls from two
        /// threads.
        /// </summary>
        public static TextureManage GetInstance()
        {
            if (textureManage == null)
                textureManage = new TextureManage();
            return textureManage;
        }
        /// <summary>
        /// Unlike GetInstance, this never creates the instance and returns null if GetInstance has
        /// not run yet.
        /// </summary>
        public static TextureManage GetObject()
        {
            return textureManage;
        }
        /// <summary>
        /// Loads every fixed texture into its slot. Game1.GetObject must already exist, because the
        /// language check below reads it.
        /// </summary>
        public void LoadTexture(ContentManager _content)
        {

            //テスト用（白テクスチャver）
            texture[(int)TextureName.White] = _content.Load<Texture>("Texture/white");
            //背景テスト用(1ver)
            texture[(int)TextureName.Back_1] = _content.Load<Texture>("Texture/Background/Stage1/stage_1_back_1");
            texture[(int)TextureName.Back_2] = _content.Load<Texture>("Texture/Background/Stage1/stage_1_back_2");
            texture[(int)TextureName.Back_3] = _content.Load<Texture>("Texture/Background/Stage1/stage_1_back_3");
            texture[(int)TextureName.Back_4] = _content.Load<Texture>("Texture/Background/Stage1/stage_1_back_4");
            texture[(int)TextureName.Back_5] = _content.Load<Texture>("Texture/Background/Stage1/stage_1_back_5");

            texture[(int)TextureName.BackSiro_1] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_1");
            texture[(int)TextureName.BackSiro_2] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_2");
            texture[(int)TextureName.BackSiro_3] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_3");
            texture[(int)TextureName.BackSiro_4] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_4");
            texture[(int)TextureName.BackSiro_5] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_5");
            texture[(int)TextureName.BackSiro_2r] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_2r");
            texture[(int)TextureName.BackSiro_3r] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_3r");
            texture[(int)TextureName.BackSiro_4r] = _content.Load<Texture>("Texture/Background/Siro/stage_siro_back_4r");

            texture[(int)TextureName.BackKouyou_1] = _content.Load<Texture>("Texture/Background/Kouyou/stage_kouyou_back_1");
            texture[(int)TextureName.BackKouyou_2] = _content.Load<Texture>("Texture/Background/Kouyou/stage_kouyou_back_2");
            texture[(int)TextureName.BackKouyou_3] = _content.Load<Texture>("Texture/Background/Kouyou/stage_kouyou_back_3");
            texture[(int)TextureName.BackKouyou_4] = _content.Load<Texture>("Texture/Background/Kouyou/stage_kouyou_back_4");

            texture[(int)TextureName.BackTikurin_1] = _content.Load<Texture>("Texture/Background/Tikurin/stage_tikurin_back_1");
            texture[(int)TextureName.BackTikurin_2] = _content.Load<Texture>("Texture/Background/Tikurin/stage_tikurin_back_2");
            texture[(int)TextureName.BackTikurin_3] = _content.Load<Texture>("Texture/Background/Tikurin/stage_tikurin_back_3");
            texture[(int)TextureName.BackTikurin_4] = _content.Load<Texture>("Texture/Background/Tikurin/stage_tikurin_back_4");
            texture[(int)TextureName.BackTikurin_5] = _content.Load<Texture>("Texture/Background/Tikurin/stage_tikurin_back_5");

            texture[(int)TextureName.MenuWaku] = _content.Load<Texture>("Texture/Menu/waku");

            texture[(int)TextureName.MenuTittle] = _content.Load<Texture>("Texture/Menu/tittle");
            texture[(int)TextureName.MenuButton] = _content.Load<Texture>("Texture/Menu/4_2");
            texture[(int)TextureName.MenuMakimono] = _content.Load<Texture>("Texture/Menu/makimono");
            // Only MenuWord, Object and Tutorial have separate Japanese and English art; every
            // other texture is shared. The language is chosen once, at load time.
            if (Game1.GetObject.IsJapan)
            {
                texture[(int)TextureName.MenuWord] = _content.Load<Texture>("Texture/Menu/word");
                // Hint.Draw2D cuts the coin and arrow sprites out of the Object texture, so both
                // language versions must keep those regions in the same place.
                texture[(int)TextureName.Object] = _content.Load<Texture>("Texture/Menu/object");
                texture[(int)TextureName.Tutorial] = _content.Load<Texture>("Texture/Menu/tutorial");
            }
            else
            {
                texture[(int)TextureName.MenuWord] = _content.Load<Texture>("Texture/Menu/wordEng");
                texture[(int)TextureName.Object] = _content.Load<Texture>("Texture/Menu/objectEng");
                texture[(int)TextureName.Tutorial] = _content.Load<Texture>("Texture/Menu/tutorialEng");
            }
            texture[(int)TextureName.TaoreteKemuri] = _content.Load<Texture>("Texture/Effect/mKemuri");
            texture[(int)TextureName.KakeruKemuri] = _content.Load<Texture>("Texture/Effect/sKemuri");

            texture[(int)TextureName.KakezikuCheck] = _content.Load<Texture>("Texture/Model/kakeziku_check");
            texture[(int)TextureName.Kakeziku] = _content.Load<Texture>("Texture/Model/kakeziku");

            texture[(int)TextureName.BackTex] = _content.Load<Texture>("Texture/Menu/backTex");

            texture[(int)TextureName.MenuFrame] = _content.Load<Texture>("Texture/Menu/frame");
            texture[(int)TextureName.MenuSora] = _content.Load<Texture>("Texture/Menu/sora");

            texture[(int)TextureName.Kira01] = _content.Load<Texture>("Texture/Effect/kirakira01");
            texture[(int)TextureName.Kira02] = _content.Load<Texture>("Texture/Effect/kirakira02");
            texture[(int)TextureName.Kira03] = _content.Load<Texture>("Texture/Effect/kirakira03");
            texture[(int)TextureName.Kira04] = _content.Load<Texture>("Texture/Effect/kirakira04");
            texture[(int)TextureName.Kira05] = _content.Load<Texture>("Texture/Effect/kirakira05");
            texture[(int)TextureName.Kira06] = _content.Load<Texture>("Texture/Effect/kirakira06");
            texture[(int)TextureName.Kira07] = _content.Load<Texture>("Texture/Effect/kirakira07");
            texture[(int)TextureName.Kira08] = _content.Load<Texture>("Texture/Effect/kirakira08");
            texture[(int)TextureName.Kira09] = _content.Load<Texture>("Texture/Effect/kirakira09");
            texture[(int)TextureName.Kira10] = _content.Load<Texture>("Texture/Effect/kirakira10");

            texture[(int)TextureName.Munen] = _content.Load<Texture>("Texture/Menu/munen");

            // Asset names containing spaces, including the double spaces in the NozokiNinja names,
            // must match the built content names exactly, or Load throws.
            texture[(int)TextureName.AniKakureOpen1] = _content.Load<Texture>("Texture/Asobi/KakureNinja/kakure ninja 1");
            texture[(int)TextureName.AniKakureOpen2] = _content.Load<Texture>("Texture/Asobi/KakureNinja/kakure ninja 2");
            texture[(int)TextureName.AniKakureOpen3] = _content.Load<Texture>("Texture/Asobi/KakureNinja/kakure ninja 3");
            texture[(int)TextureName.AniKakureOpen4] = _content.Load<Texture>("Texture/Asobi/KakureNinja/kakure ninja 4");
            texture[(int)TextureName.AniKakureOpen5] = _content.Load<Texture>("Texture/Asobi/KakureNinja/kakure ninja 5");
            texture[(int)TextureName.AniKakureMepati] = _content.Load<Texture>("Texture/Asobi/KakureNinja/kakure ninja mepati");

            texture[(int)TextureName.AniNozokiOpen] = _content.Load<Texture>("Texture/Asobi/NozokiNinja/nozoki ninja");
            texture[(int)TextureName.AniNozokiCloud] = _content.Load<Texture>("Texture/Asobi/NozokiNinja/nozoki ninja  asizuri");
            texture[(int)TextureName.AniNozokiMepati] = _content.Load<Texture>("Texture/Asobi/NozokiNinja/nozoki ninja  mepati");

            texture[(int)TextureName.AniSuzume1] = _content.Load<Texture>("Texture/Asobi/Suzume/suzume01");
            texture[(int)TextureName.AniSuzume2] = _content.Load<Texture>("Texture/Asobi/Suzume/suzume02");
            texture[(int)TextureName.AniSuzume3] = _content.Load<Texture>("Texture/Asobi/Suzume/suzume03");
            texture[(int)TextureName.AniSuzume4] = _content.Load<Texture>("Texture/Asobi/Suzume/suzume04");

            texture[(int)TextureName.AniToki1] = _content.Load<Texture>("Texture/Asobi/Toki/toki01");
            texture[(int)TextureName.AniToki2] = _content.Load<Texture>("Texture/Asobi/Toki/toki02");
            texture[(int)TextureName.AniToki3] = _content.Load<Texture>("Texture/Asobi/Toki/toki03");
            texture[(int)TextureName.AniToki4] = _content.Load<Texture>("Texture/Asobi/Toki/toki04");

            texture[(int)TextureName.AniNezu1] = _content.Load<Texture>("Texture/Asobi/Nezumi/nezumi1");
            texture[(int)TextureName.AniNezu2] = _content.Load<Texture>("Texture/Asobi/Nezumi/nezumi2");
            texture[(int)TextureName.AniNezu3] = _content.Load<Texture>("Texture/Asobi/Nezumi/nezumi3");
            texture[(int)TextureName.AniNezu4] = _content.Load<Texture>("Texture/Asobi/Nezumi/nezumi4");

            texture[(int)TextureName.AniTonbo1] = _content.Load<Texture>("Texture/Asobi/Tonbo/tonbo1");
            texture[(int)TextureName.AniTonbo2] = _content.Load<Texture>("Texture/Asobi/Tonbo/tonbo2");

            texture[(int)TextureName.AniTako1_1] = _content.Load<Texture>("Texture/Asobi/Tako/tako1_1");
            texture[(int)TextureName.AniTako1_2] = _content.Load<Texture>("Texture/Asobi/Tako/tako1_2");
            texture[(int)TextureName.AniTako1_3] = _content.Load<Texture>("Texture/Asobi/Tako/tako1_3");
            texture[(int)TextureName.AniTako2_1] = _content.Load<Texture>("Texture/Asobi/Tako/tako2_1");
            texture[(int)TextureName.AniTako2_2] = _content.Load<Texture>("Texture/Asobi/Tako/tako2_2");
            texture[(int)TextureName.AniTako2_3] = _content.Load<Texture>("Texture/Asobi/Tako/tako2_3");
            texture[(int)TextureName.AniTako3_1] = _content.Load<Texture>("Texture/Asobi/Tako/tako3_1");
            texture[(int)TextureName.AniTako3_2] = _content.Load<Texture>("Texture/Asobi/Tako/tako3_2");
            texture[(int)TextureName.AniTako3_3] = _content.Load<Texture>("Texture/Asobi/Tako/tako3_3");

            texture[(int)TextureName.AOrange] = _content.Load<Texture>("Texture/Asobi/Other/kaede orange");
            texture[(int)TextureName.AOrangeRed] = _content.Load<Texture>("Texture/Asobi/Other/kaede red");
            texture[(int)TextureName.AOrangeYellow] = _content.Load<Texture>("Texture/Asobi/Other/kaede yellow");

            texture[(int)TextureName.ASasaHurari1] = _content.Load<Texture>("Texture/Asobi/Other/sasa akarui");
            texture[(int)TextureName.ASasaHurari2] = _content.Load<Texture>("Texture/Asobi/Other/sasa kurai");
            texture[(int)TextureName.ASasaHurari3] = _content.Load<Texture>("Texture/Asobi/Other/sasa nomal");

            texture[(int)TextureName.AniKunai] = _content.Load<Texture>("Texture/Asobi/Other/kunai");
            texture[(int)TextureName.AniShuryo] = _content.Load<Texture>("Texture/Asobi/Other/shuriken");

            //エンドロールクレジット表示
            texture[(int)TextureName.Credit] = _content.Load<Texture>("Texture/Menu/credit");
        }
        /// <summary>
        /// MenuLeaf is loaded separately from LoadTexture; GetTexture returns null for it until
        /// this has been called.
        /// </summary>
        public void LoadBeginGame(ContentManager _content)
        {
            texture[(int)TextureName.MenuLeaf] = _content.Load<Texture>("Texture/Menu/leaf");
        }
        /// <summary>
        /// Spins until the Guide overlay closes, blocking the calling thread for that whole time.
        /// The profile read only runs once the Guide is hidden.
        /// </summary>
        public void SetIconTexture()
        {
            while (Guide.IsVisible) ;
            // No gamer signed in on the pad at MyGamePad.Index leaves IconSelect unchanged, so it
            // stays null or keeps the previous player's picture.
            if (Gamer.SignedInGamers[MyGamePad.Index] != null)
                texture[(int)TextureName.IconSelect] = Gamer.SignedInGamers[MyGamePad.Index].GetProfile().GamerPicture;
        }
        /// <summary>
        /// Returns null for an out-of-range name or an unloaded slot, so callers must check for
        /// null.
        /// </summary>
        public Texture GetTexture(TextureName _name)
        {
            // A byte is never below 0, so only the upper bound matters; values that wrap past 255
            // are not caught here.
            if ((byte)_name < 0 || (byte)_name >= (byte)TextureName.TextureMax)
                return null;
            if (texture[(byte)_name] == null)
                return null;
            return texture[(byte)_name];
        }
        /// <summary>
        /// Disposes every loaded texture, including ones owned by the ContentManager; references
        /// stay in the array, so GetTexture can still hand out disposed textures afterwards.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < (int)TextureName.TextureMax; i++)
            {
                if (texture[i] != null)
                    texture[i].Dispose();
            }
        }
    }
}
