/*
 * Loads the game's textures from the content pipeline into one array slot per TextureName and
 * hands them out by name. LoadTexture fills most slots at startup, LoadBeginGame fills Leaf, and
 * SetIconTexture copies the signed-in player's gamer picture into Icon. GetTexture returns null
 * for any slot not yet filled, and Dispose releases the filled ones. GetInstance creates the
 * instance on first call, while GetObject only returns it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// <summary>
    /// Lazily created singleton holding every texture, indexed by TextureName; the array length is
    /// TextureName.TextureNum, so each entry below must stay under it.
    /// </summary>
    class TextureManage
    {
        /// <summary>
        /// Set only by GetInstance; GetObject returns null until then.
        /// </summary>
        static TextureManage textureManage;
        /// <summary>
        /// Indices come from casting TextureName values to byte or int, so TextureNum and every
        /// value used here must fit in a byte.
        /// </summary>
        Texture2D[] texture = new Texture2D[(byte)TextureName.TextureNum];
        private TextureManage()
        {
            // New array slots are already null; this loop sets the same value explicitly.
            for (int i = 0; i < (byte)TextureName.TextureNum; i++)
            {
                texture[i] = null;
            }
        }
        public static TextureManage GetInstance()
        {
            if (textureManage == null)
                textureManage = new TextureManage();
            return textureManage;
        }
        /// <summary>
        /// Never creates the instance, so calling this before GetInstance returns null.
        /// </summary>
        public static TextureManage GetObject()
        {
            return textureManage;
        }
        /// <summary>
        /// Asset names are relative to the ContentManager root and must match the built content
        /// exactly, spaces included; a missing asset makes Load throw, leaving every later slot in
        /// this method unfilled. Calling again refills each slot, and ContentManager hands back its
        /// cached object for a name it has already loaded.
        /// </summary>
        public void LoadTexture(ContentManager _content)
        {

            //テスト用（白テクスチャver）
            texture[(int)TextureName.White] = _content.Load<Texture2D>("Texture/white");
            //背景テスト用(1ver)
            texture[(int)TextureName.BgStage1_1] = _content.Load<Texture2D>("Texture/Background/Stage1/stage_1_back_1");
            // Stage 1 has five layers, numbered 1 to 5 in both slot and file names.
            texture[(int)TextureName.BgStage1_2] = _content.Load<Texture2D>("Texture/Background/Stage1/stage_1_back_2");
            texture[(int)TextureName.BgStage1_3] = _content.Load<Texture2D>("Texture/Background/Stage1/stage_1_back_3");
            texture[(int)TextureName.BgStage1_4] = _content.Load<Texture2D>("Texture/Background/Stage1/stage_1_back_4");
            texture[(int)TextureName.BgStage1_5] = _content.Load<Texture2D>("Texture/Background/Stage1/stage_1_back_5");

            // Stage 2 reads the Siro folder, and layers 2 to 4 also get R slots filled from files
            // ending in r.
            texture[(int)TextureName.BgStage2_1] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_1");
            texture[(int)TextureName.BgStage2_2] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_2");
            texture[(int)TextureName.BgStage2_3] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_3");
            texture[(int)TextureName.BgStage2_4] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_4");
            texture[(int)TextureName.BgStage2_5] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_5");
            texture[(int)TextureName.BgStage2_2R] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_2r");
            texture[(int)TextureName.BgStage2_3R] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_3r");
            texture[(int)TextureName.BgStage2_4R] = _content.Load<Texture2D>("Texture/Background/Siro/stage_siro_back_4r");

            // Stage 3 loads only four layers, so no fifth Stage 3 layer is filled.
            texture[(int)TextureName.BgStage3_1] = _content.Load<Texture2D>("Texture/Background/Kouyou/stage_kouyou_back_1");
            texture[(int)TextureName.BgStage3_2] = _content.Load<Texture2D>("Texture/Background/Kouyou/stage_kouyou_back_2");
            texture[(int)TextureName.BgStage3_3] = _content.Load<Texture2D>("Texture/Background/Kouyou/stage_kouyou_back_3");
            texture[(int)TextureName.BgStage3_4] = _content.Load<Texture2D>("Texture/Background/Kouyou/stage_kouyou_back_4");

            // Stage 4 reads the Tikurin folder, five layers like stage 1.
            texture[(int)TextureName.BgStage4_1] = _content.Load<Texture2D>("Texture/Background/Tikurin/stage_tikurin_back_1");
            texture[(int)TextureName.BgStage4_2] = _content.Load<Texture2D>("Texture/Background/Tikurin/stage_tikurin_back_2");
            texture[(int)TextureName.BgStage4_3] = _content.Load<Texture2D>("Texture/Background/Tikurin/stage_tikurin_back_3");
            texture[(int)TextureName.BgStage4_4] = _content.Load<Texture2D>("Texture/Background/Tikurin/stage_tikurin_back_4");
            texture[(int)TextureName.BgStage4_5] = _content.Load<Texture2D>("Texture/Background/Tikurin/stage_tikurin_back_5");

            // Slot and file names need not match: TitleIta reads waku and ClearTex reads 4_2, so
            // trace an asset by its path.
            texture[(int)TextureName.TitleIta] = _content.Load<Texture2D>("Texture/Menu/waku");

            texture[(int)TextureName.TitleName] = _content.Load<Texture2D>("Texture/Menu/tittle");
            texture[(int)TextureName.ClearTex] = _content.Load<Texture2D>("Texture/Menu/4_2");
            texture[(int)TextureName.Makimono] = _content.Load<Texture2D>("Texture/Menu/makimono");
            // Only Word, Object and Tutorial have separate Japanese and English art; every
            // other texture is shared. The language is chosen once, at load time.
            if (Game1.GetObject.IsJapan)
            {
                // Both branches fill the same three slots, so readers of Word, Object or Tutorial
                // never check the language; Hint's sprites come from the Object slot and follow
                // this choice.
                texture[(int)TextureName.Word] = _content.Load<Texture2D>("Texture/Menu/word");
                texture[(int)TextureName.Object] = _content.Load<Texture2D>("Texture/Menu/object");
                texture[(int)TextureName.Tutorial] = _content.Load<Texture2D>("Texture/Menu/tutorial");
            }
            else
            {
                texture[(int)TextureName.Word] = _content.Load<Texture2D>("Texture/Menu/wordEng");
                texture[(int)TextureName.Object] = _content.Load<Texture2D>("Texture/Menu/objectEng");
                texture[(int)TextureName.Tutorial] = _content.Load<Texture2D>("Texture/Menu/tutorialEng");
            }
            // KemuriKie reads mKemuri and KemuriAto reads sKemuri from the Effect folder.
            texture[(int)TextureName.KemuriKie] = _content.Load<Texture2D>("Texture/Effect/mKemuri");
            texture[(int)TextureName.KemuriAto] = _content.Load<Texture2D>("Texture/Effect/sKemuri");

            // CheckOn and CheckOff read files from the Model folder, not Menu.
            texture[(int)TextureName.CheckOn] = _content.Load<Texture2D>("Texture/Model/kakeziku_check");
            texture[(int)TextureName.CheckOff] = _content.Load<Texture2D>("Texture/Model/kakeziku");

            texture[(int)TextureName.BackTex] = _content.Load<Texture2D>("Texture/Menu/backTex");

            texture[(int)TextureName.Frame] = _content.Load<Texture2D>("Texture/Menu/frame");
            texture[(int)TextureName.Sky] = _content.Load<Texture2D>("Texture/Menu/sora");

            // Ten frames, slot 01 to 10 each reading the file with the same number.
            texture[(int)TextureName.GetKobanEffect01] = _content.Load<Texture2D>("Texture/Effect/kirakira01");
            texture[(int)TextureName.GetKobanEffect02] = _content.Load<Texture2D>("Texture/Effect/kirakira02");
            texture[(int)TextureName.GetKobanEffect03] = _content.Load<Texture2D>("Texture/Effect/kirakira03");
            texture[(int)TextureName.GetKobanEffect04] = _content.Load<Texture2D>("Texture/Effect/kirakira04");
            texture[(int)TextureName.GetKobanEffect05] = _content.Load<Texture2D>("Texture/Effect/kirakira05");
            texture[(int)TextureName.GetKobanEffect06] = _content.Load<Texture2D>("Texture/Effect/kirakira06");
            texture[(int)TextureName.GetKobanEffect07] = _content.Load<Texture2D>("Texture/Effect/kirakira07");
            texture[(int)TextureName.GetKobanEffect08] = _content.Load<Texture2D>("Texture/Effect/kirakira08");
            texture[(int)TextureName.GetKobanEffect09] = _content.Load<Texture2D>("Texture/Effect/kirakira09");
            texture[(int)TextureName.GetKobanEffect10] = _content.Load<Texture2D>("Texture/Effect/kirakira10");

            texture[(int)TextureName.GameOver] = _content.Load<Texture2D>("Texture/Menu/munen");

            // Slots 01 to 05 read files numbered 1 to 5; the sixth slot reads the file ending in
            // mepati instead.
            texture[(int)TextureName.KakureNinja01] = _content.Load<Texture2D>("Texture/Asobi/KakureNinja/kakure ninja 1");
            texture[(int)TextureName.KakureNinja02] = _content.Load<Texture2D>("Texture/Asobi/KakureNinja/kakure ninja 2");
            texture[(int)TextureName.KakureNinja03] = _content.Load<Texture2D>("Texture/Asobi/KakureNinja/kakure ninja 3");
            texture[(int)TextureName.KakureNinja04] = _content.Load<Texture2D>("Texture/Asobi/KakureNinja/kakure ninja 4");
            texture[(int)TextureName.KakureNinja05] = _content.Load<Texture2D>("Texture/Asobi/KakureNinja/kakure ninja 5");
            texture[(int)TextureName.KakureNinja06] = _content.Load<Texture2D>("Texture/Asobi/KakureNinja/kakure ninja mepati");

            texture[(int)TextureName.NozokiNinja01] = _content.Load<Texture2D>("Texture/Asobi/NozokiNinja/nozoki ninja");
            // These two asset names contain a double space after ninja, and the name passed to
            // Load must keep it.
            texture[(int)TextureName.NozokiNinja02] = _content.Load<Texture2D>("Texture/Asobi/NozokiNinja/nozoki ninja  asizuri");
            texture[(int)TextureName.NozokiNinja03] = _content.Load<Texture2D>("Texture/Asobi/NozokiNinja/nozoki ninja  mepati");

            texture[(int)TextureName.Suzume01] = _content.Load<Texture2D>("Texture/Asobi/Suzume/suzume01");
            texture[(int)TextureName.Suzume02] = _content.Load<Texture2D>("Texture/Asobi/Suzume/suzume02");
            texture[(int)TextureName.Suzume03] = _content.Load<Texture2D>("Texture/Asobi/Suzume/suzume03");
            texture[(int)TextureName.Suzume04] = _content.Load<Texture2D>("Texture/Asobi/Suzume/suzume04");

            texture[(int)TextureName.Toki01] = _content.Load<Texture2D>("Texture/Asobi/Toki/toki01");
            texture[(int)TextureName.Toki02] = _content.Load<Texture2D>("Texture/Asobi/Toki/toki02");
            texture[(int)TextureName.Toki03] = _content.Load<Texture2D>("Texture/Asobi/Toki/toki03");
            texture[(int)TextureName.Toki04] = _content.Load<Texture2D>("Texture/Asobi/Toki/toki04");

            texture[(int)TextureName.Nezumi01] = _content.Load<Texture2D>("Texture/Asobi/Nezumi/nezumi1");
            texture[(int)TextureName.Nezumi02] = _content.Load<Texture2D>("Texture/Asobi/Nezumi/nezumi2");
            texture[(int)TextureName.Nezumi03] = _content.Load<Texture2D>("Texture/Asobi/Nezumi/nezumi3");
            texture[(int)TextureName.Nezumi04] = _content.Load<Texture2D>("Texture/Asobi/Nezumi/nezumi4");

            texture[(int)TextureName.Tonbo01] = _content.Load<Texture2D>("Texture/Asobi/Tonbo/tonbo1");
            texture[(int)TextureName.Tonbo02] = _content.Load<Texture2D>("Texture/Asobi/Tonbo/tonbo2");

            // Three groups of three: TakoShinobi, TakoKage and TakoNinja read tako1_*, tako2_* and
            // tako3_* in that order.
            texture[(int)TextureName.TakoShinobi01] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako1_1");
            texture[(int)TextureName.TakoShinobi02] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako1_2");
            texture[(int)TextureName.TakoShinobi03] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako1_3");
            texture[(int)TextureName.TakoKage01] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako2_1");
            texture[(int)TextureName.TakoKage02] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako2_2");
            texture[(int)TextureName.TakoKage03] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako2_3");
            texture[(int)TextureName.TakoNinja01] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako3_1");
            texture[(int)TextureName.TakoNinja02] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako3_2");
            texture[(int)TextureName.TakoNinja03] = _content.Load<Texture2D>("Texture/Asobi/Tako/tako3_3");

            // The three Kaede slots read orange, red and yellow files from the Other folder, in
            // that order.
            texture[(int)TextureName.Kaede01] = _content.Load<Texture2D>("Texture/Asobi/Other/kaede orange");
            texture[(int)TextureName.Kaede02] = _content.Load<Texture2D>("Texture/Asobi/Other/kaede red");
            texture[(int)TextureName.Kaede03] = _content.Load<Texture2D>("Texture/Asobi/Other/kaede yellow");

            // The Sasa slots read the akarui, kurai and nomal files in that order; the asset name
            // must keep that exact spelling.
            texture[(int)TextureName.Sasa01] = _content.Load<Texture2D>("Texture/Asobi/Other/sasa akarui");
            texture[(int)TextureName.Sasa02] = _content.Load<Texture2D>("Texture/Asobi/Other/sasa kurai");
            texture[(int)TextureName.Sasa03] = _content.Load<Texture2D>("Texture/Asobi/Other/sasa nomal");

            texture[(int)TextureName.Kunai] = _content.Load<Texture2D>("Texture/Asobi/Other/kunai");
            texture[(int)TextureName.Shuriken] = _content.Load<Texture2D>("Texture/Asobi/Other/shuriken");

            //エンドロールクレジット表示
            texture[(int)TextureName.Credit] = _content.Load<Texture2D>("Texture/Menu/credit");
        }
        /// <summary>
        /// Leaf is loaded separately from LoadTexture; GetTexture returns null for it until
        /// this has been called.
        /// </summary>
        public void LoadBeginGame(ContentManager _content)
        {
            texture[(int)TextureName.Leaf] = _content.Load<Texture2D>("Texture/Menu/leaf");
        }
        /// <summary>
        /// Spins on Guide.IsVisible until the system guide closes, blocking the calling thread the
        /// whole time, then reads the profile of the gamer signed in at MyGamePad.Index.
        /// </summary>
        public void SetIconTexture()
        {
            while (Guide.IsVisible) ;
            // No gamer signed in on the pad at MyGamePad.Index leaves Icon unchanged, so it
            // stays null or keeps the previous player's picture.
            if (Gamer.SignedInGamers[MyGamePad.Index] != null)
                texture[(int)TextureName.Icon] = Gamer.SignedInGamers[MyGamePad.Index].GetProfile().GamerPicture;
        }
        /// <summary>
        /// Returns null for values at or above TextureNum and for unfilled slots, so callers must
        /// handle null, e.g. Icon before SetIconTexture or Leaf before LoadBeginGame.
        /// </summary>
        public Texture2D GetTexture(TextureName _name)
        {
            if ((byte)_name < 0 || (byte)_name >= (byte)TextureName.TextureNum)
                return null;
            if (texture[(byte)_name] == null)
                return null;
            return texture[(byte)_name];
        }
        /// <summary>
        /// Disposes each filled slot but leaves the references in the array, so GetTexture still
        /// returns those objects afterward.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < (int)TextureName.TextureNum; i++)
            {
                if (texture[i] != null)
                    texture[i].Dispose();
            }
        }
    }
}
