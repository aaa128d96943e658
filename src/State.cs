namespace Ninja360
{
	/// <summary>
	/// 現在の動作
	/// </summary>
	enum State
	{
		/// <summary>
		/// 初めの画面
		/// </summary>
		Title,
		/// <summary>
		/// カウントダウン中
		/// </summary>
		CountDown,
		/// <summary>
		/// リトライ中
		/// </summary>
		Game,
		/// <summary>
		/// クリア中
		/// </summary>
		Clear,
		/// <summary>
		/// ポーズ中
		/// </summary>
		Pause,
		/// <summary>
		/// 失敗中
		/// </summary>
		Miss,
		/// <summary>
		/// チュートリアルステージ
		/// </summary>
		Tutorial,

        /// <summary>
        /// Technique has no case in GameMain's update or draw switches.
        /// </summary>
        Technique,
        Asobi,
    }
}
