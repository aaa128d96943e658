namespace Ninja360
{
	/// <summary>
	/// アニメの種類
	/// </summary>
	enum CharaAnimeID
	{
		/// <summary>
		/// 立ってる
		/// </summary>
		Stand,
		/// <summary>
		/// 走ってる
		/// </summary>
		Run,
		/// <summary>
		/// 登ってる
		/// </summary>
		Clime,
		/// <summary>
		/// ジャンプ始動
		/// </summary>
		JumpStart,
		/// <summary>
		/// ジャンプ上昇
		/// </summary>
		JunpUp,
		/// <summary>
		/// ジャンプ中
		/// </summary>
		Jumping,
		/// <summary>
		/// 着地
		/// </summary>
		Landing,
		/// <summary>
		/// 壁けり
		/// </summary>
		WallKick,
		/// <summary>
		/// 壁登り
		/// </summary>
		WallUp,
		/// <summary>
		/// ゆっくり走ってる
		/// </summary>
		Walk,
		/// <summary>
		/// 敵を避けてる
		/// </summary>
		Around,
		/// <summary>
		/// 被弾始動
		/// </summary>
		DamageStart,
		/// <summary>
		/// 被弾
		/// </summary>
		Damage,
		/// <summary>
		/// 攻撃
		/// </summary>
		Nage,
		/// <summary>
		/// ダッシュ
		/// </summary>
		Dash
	}
}
