namespace Ninja360
{
	/// <summary>
	/// 画面分割の種類
	/// (一人専用は8)
	/// </summary>
	public enum ScreenDivideType : byte
	{
		Left,
		Right,
		Up,
		Under,
		LeftUp,
		LeftUnder,
		RightUp,
		RightUnder,
		Default
	}
}
