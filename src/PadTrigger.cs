namespace Ninja360
{
	/// <summary>
	/// ボタンの深さ(1:押した)
	/// </summary>
	public enum PadTrigger : byte
	{
		Left,
		Right
	}
}
