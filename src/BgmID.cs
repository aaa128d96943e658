/*
 * Names eight music tracks; BGMNum equals 8, their count.
 */
namespace Ninja360
{
	/// <summary>
	/// BGM名
	/// </summary>
	public enum BgmID : short
	{
		BGM01,
		BGM02,
		BGM03,
		BGM04,
		BGM05,
		BGM06,
		BGM07,
		BGM08,

		BGMNum,
	}
}
