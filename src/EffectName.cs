namespace Ninja360
{
	/// <summary>
	/// エフェクトファイルの名前
	/// </summary>
	public enum EffectName : byte
	{
		Skin,//共通

		EffectNum,
	}
}
