/*
 * Names the ten sound effects, numbered from zero as bytes.
 */
namespace Ninja360
{
	/// <summary>
	/// SEの名前
	/// </summary>
	public enum SeID : byte
	{
		Away,
		Step,
		Jump,
		StageChange,
		GetItem,
		Land,
		Open,
		Close,
		Don,
		Wind
	}
}
