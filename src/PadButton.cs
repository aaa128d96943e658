/*
 * Each button has a distinct single bit, so several can share one ushort.
 */
namespace Ninja360
{
	/// <summary>
	/// 入力ボタン
	/// </summary>
	public enum PadButton : ushort
	{
		A = 0x1000,
		B = 0x2000,
		X = 0x4000,
		Y = 0x8000,
		Start = 0x0010,
		Back = 0x0020,
		LB = 0x0100,
		RB = 0x0200,
		LS = 0x0040,
		RS = 0x0080,
		Up = 0x0001,
		Down = 0x0002,
		Left = 0x0004,
		Right = 0x0008
	}
}
