namespace Ninja360
{
	/// <summary>
	/// クリアランク
	/// </summary>
	enum ClearRank
	{
		/// <summary>
		/// 金
		/// </summary>
		Gold,
		/// <summary>
		/// 銀
		/// </summary>
		Silver,
		/// <summary>
		/// 銅
		/// </summary>
		Bronze,
		/// <summary>
		/// ランク無し
		/// </summary>
		NoRank,
		/// <summary>
		/// ランク取得してない
		/// </summary>
		NoClear
	}
}
