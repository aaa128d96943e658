namespace Ninja360
{
	/// <summary>
	/// オブジェクトの動きの種類
	/// </summary>
	enum PartsActionType : byte
	{
		/// <summary>
		/// 動かない
		/// </summary>
		NoAction,
		/// <summary>
		/// 回転
		/// </summary>
		Rotate,
		/// <summary>
		/// 移動
		/// </summary>
		Move,
		/// <summary>
		/// サインカーブ式に移動
		/// </summary>
		Sincos,
		/// <summary>
		/// 大きさの拡縮
		/// </summary>
		Scale,
		/// <summary>
		/// 止まるけどアイテム
		/// </summary>
		Item
	}
}
