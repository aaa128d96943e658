namespace Ninja360
{
	/// <summary>
	/// 傾き入力
	/// </summary>
	public enum PadStick : byte
	{
		LeftX,
		LeftY,
		RightX,
		RightY
	}
}
