/*
 * Identifies the fixed textures by a byte-sized number, so any value must fit in 0 to 255. Values
 * 0 to 90 are set explicitly, and the three Kusa entries continue the count after them. Stage
 * backgrounds, title and result screens, effects and animation frames appear in groups. Frames
 * within a group, such as GetKobanEffect or Suzume, have consecutive values.
 */
using System;
 
namespace Ninja360
{
  /// <summary>
  /// 指定できる固定テクスチャ
  /// </summary>
  public enum TextureName : byte
  {
    /// <summary>
    /// White takes 0, the enum's default value, so a TextureName field that is never assigned reads
    /// as White.
    /// </summary>
    White = 0,
    BgStage1_1 = 1,
    BgStage1_2 = 2,
    BgStage1_3 = 3,
    BgStage1_4 = 4,
    BgStage1_5 = 5,
    BgStage2_1 = 6,
    BgStage2_2 = 7,
    BgStage2_3 = 8,
    BgStage2_4 = 9,
    BgStage2_5 = 10,
    /// <summary>
    /// The R variants come between stage 2 and stage 3, so stage 3 begins at 14. The numbers
    /// therefore follow no fixed per-stage stride.
    /// </summary>
    BgStage2_2R = 11,
    BgStage2_3R = 12,
    BgStage2_4R = 13,
    BgStage3_1 = 14,
    BgStage3_2 = 15,
    BgStage3_3 = 16,
    BgStage3_4 = 17,
    BgStage4_1 = 18,
    BgStage4_2 = 19,
    BgStage4_3 = 20,
    BgStage4_4 = 21,
    BgStage4_5 = 22,
    TitleIta = 23,
    TitleName = 24,
    ClearTex = 25,
    Makimono = 26,
    Word = 27,
    KemuriKie = 28,   // 消える煙１
    KemuriAto = 29,   // 残る煙２
    CheckOn = 30,   // チェック画像ON
    CheckOff = 31,   // チェック画像OFF
    Object = 32,  // オブジェクト
    Leaf = 33,  // 葉っぱ
    BackTex = 34,   // 背景
    Sky = 35,   // 空
    Frame = 36,   // モニター
    /// <summary>
    /// The ten frames take 37 through 46 in order, so frame n (1 to 10) is 36 + n. For example,
    /// frame 4 is 40.
    /// </summary>
    GetKobanEffect01 = 37,
    GetKobanEffect02 = 38,
    GetKobanEffect03 = 39,
    GetKobanEffect04 = 40,
    GetKobanEffect05 = 41,
    GetKobanEffect06 = 42,
    GetKobanEffect07 = 43,
    GetKobanEffect08 = 44,
    GetKobanEffect09 = 45,
    GetKobanEffect10 = 46,
    GameOver = 47,   // GameOver文字
    KakureNinja01 = 48,
    KakureNinja02 = 49,
    KakureNinja03 = 50,
    KakureNinja04 = 51,
    KakureNinja05 = 52,
    KakureNinja06 = 53,
    NozokiNinja01 = 54,
    NozokiNinja02 = 55,
    NozokiNinja03 = 56,
    Suzume01 = 57,
    Suzume02 = 58,
    Suzume03 = 59,
    Suzume04 = 60,
    Toki01 = 61,
    Toki02 = 62,
    Toki03 = 63,
    Toki04 = 64,
    Nezumi01 = 65,
    Nezumi02 = 66,
    Nezumi03 = 67,
    Nezumi04 = 68,
    Tonbo01 = 69,
    Tonbo02 = 70,
    TakoShinobi01 = 71,
    TakoShinobi02 = 72,
    TakoShinobi03 = 73,
    TakoKage01 = 74,
    TakoKage02 = 75,
    TakoKage03 = 76,
    TakoNinja01 = 77,
    TakoNinja02 = 78,
    TakoNinja03 = 79,
    Kaede01 = 80,
    Kaede02 = 81,
    Kaede03 = 82,
    Sasa01 = 83,
    Sasa02 = 84,
    Sasa03 = 85,
    Kunai = 86,
    Shuriken = 87,
    Tutorial = 88,
    Credit = 89,
    Icon = 90,
    /// <summary>
    /// With no explicit value, Kusa01 follows Icon as 91. Kusa02 and Kusa03 become 92 and 93.
    /// </summary>
    Kusa01,
    Kusa02,
    Kusa03,
    /// <summary>
    /// Implicitly one past Kusa03, so 94; it equals the number of textures only while the values stay
    /// contiguous from 0, and it can size a per-texture array.
    /// </summary>
    TextureNum
  }
}
