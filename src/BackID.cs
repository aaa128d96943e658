namespace Ninja360
{
	/// <summary>
	/// 背景番号
	/// </summary>
	enum BackID
	{
		Jounai,
		Shiro,
		Kouyou,
		Chikurin
	}
}
