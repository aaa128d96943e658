/*
 * Drives the per-frame game flow: Update reads the pad and, according to the shared GameState,
 * advances the title, countdown, play, clear, pause, miss and tutorial screens, switching states
 * and resetting the timer, ghost and input recording at each transition. GameMain is a lazily
 * created singleton that holds references to other singletons such as the player, stage, camera,
 * menus and sound. Draw2DBefore, Draw3D and Draw2DAfter choose what to render from the same state,
 * and Draw3D narrows the viewport for the stage preview on the title. Save is a separate call that
 * handles the IsSave, IsLoad and IsGetIcon request flags one at a time, while Update shows a
 * saving indicator for a timed period. During replays, B cycles the game speed, and saving and
 * new-record flags are ignored.
 */
using System;
using Microsoft.Xna.Framework;
namespace Ninja360
{
	/// <summary>
	/// Menu screen and leaf transition states passed to MenuFacade.SetState; Update here sets
	/// Pause, Game, Tutorial, LeafInAnimeRetry, LeafInAnimeMiss and LeafInAnimeTutorialToSelect.
	/// </summary>
	enum MenuState
	{
		LeafInAnimeTitle,//0
		LeafOutAnimeTitle,

		LeafOutAnimeTitleToSelect,
		LeafInAnimeGame,

		LeafOutAnimeGame,
		LeafOutAnimeGameToSelect,
		LeafInAnimeSelect,
		LeafOutAnimeSelect,

		LeafOutAnimeSelectToGame,//8
		Title,//9

		StageSelect,//10
		Clear,//11

		LeafInAnimeClear,//12
		LeafOutAnimeClear,
		LeafInAnimeClearToSelect,
		LeafOutAnimeClearToSelect,

		Miss,//16

		CountDown,//17
		Game,//18
		Pause,//19
		LeafInAnimeGameToSelect,//20

		LeafInAnimeRetry,//21
		LeafInAnimeMiss,

		LeafOutAnimeMiss,
		LeafInAnimeMissToSelect,

		Tutorial,
		LeafInAnimeTutorialNext,
		LeafOutAnimeTutorialNext,
		LeafInAnimeTutorialStart,
		
		LeafOutAnimeTutorialStart,
		LeafInAnimeReTutorial,
		LeafInAnimeTutorialToSelect,
		LeafInAnimeTutorialToSelect2,
	}

    /// <summary>
    /// Replay playback speeds; each B press during a replay moves to the next one, wrapping from
    /// Fast back to Normal.
    /// </summary>
    public enum GameSpeed
    {
        Normal,
        Slow,
        Fast
    }

	/// <summary>
	/// ゲームたて
	/// </summary>
	class GameMain
	{
		/// <summary>
		/// Created on the first GetInstance call and reused by every later call.
		/// </summary>
		static GameMain gameMain;
		/// <summary>
		/// ゲームインスタンス取得
		/// </summary>
		/// <returns>GameMainインスタンス</returns>
		public static GameMain GetInstance()
		{
			if (gameMain == null)
			{
				gameMain = new GameMain();
			}
			return gameMain;
		}

		/// <summary>
		/// Controller for player one; updated in Update only on frames when the system guide is
		/// hidden.
		/// </summary>
		MyGamePad pad;
		GameCamera gameCamera;
		Player player;
		Stage stage;
		GameState gameState;
		/// <summary>
		/// When true on the title, the stage and player are drawn full screen instead of in the
		/// preview viewport, and the stage's 2D layer is shown.
		/// </summary>
		bool isNext;
		MenuFacade menuFacade;
		StageTime sTime;
		Ghost ghost;
		InputRecord ir;
		NowSaving nowSaving;
		Sound sound;

		/// <summary>
		/// Pending save request; Save performs it once and clears it, and while it stays set the
		/// saving indicator keeps running.
		/// </summary>
		bool isSave;
		bool isNewRecord;
		bool isLoad;
		bool isSaving;
		bool isGetIcon;
		/// <summary>
		/// Guide visibility from the previous frame, compared with the current one at the end of
		/// Update.
		/// </summary>
		bool isLastVisible;
		/// <summary>
		/// Frame counter for the saving indicator; reaching 60 either ends the indicator or, if a
		/// save is still pending, drops back to 50.
		/// </summary>
		byte saveTime;//[byte型のインスタンス]
		GameSpeed gameSpeed;
		/// <summary>
		/// Speed last chosen during a replay, restored when the next replay leaves its countdown.
		/// </summary>
		GameSpeed lastGameSpeed;

		/// <summary>
		/// ゲームタテ[コンストラクタ]
		/// </summary>
		private GameMain()
		{
			// The constructor is private, so GetInstance is the only way in; every collaborator
			// except the pad comes from its own GetInstance.
			pad = new MyGamePad(Microsoft.Xna.Framework.PlayerIndex.One);
			gameCamera = GameCamera.GetInstance();
			player = Player.GetInstance();
			stage = Stage.GetInstance();
			gameState = GameState.GetInstance();
			menuFacade = MenuFacade.GetInstance();
			isNext = false;
			isSave = false;
			sTime = StageTime.GetInstance();
			ghost = Ghost.GetInstance();
			ir = InputRecord.GetInstance();
			sound = Sound.GetInstance();
			nowSaving = NowSaving.GetInstance();

			isNewRecord = false;
			isLoad = false;
			isSaving = false;
			isGetIcon = false;
			isLastVisible = false;
			saveTime = 0;

			gameSpeed = GameSpeed.Normal;
			lastGameSpeed = GameSpeed.Normal;
		}

		/// <summary>
		/// アップデート
		/// </summary>
		/// <param name="_gameTime">ゲーム時間</param>
		/// <returns>シーン移行用フラグ</returns>
		public bool Update(GameTime _gameTime)
		{
			// Sound is updated every frame, even while the guide overlay is open.
			sound.Update();
			// While the guide is visible, all input handling, state logic and the saving indicator
			// stop; only the guide check at the end still runs.
			if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
			{
				pad.Update(_gameTime);

				switch (gameState.NowState)
				{
					case State.Title:
						// MenuFacade returns a code: 1 starts the countdown and 3 starts the
						// tutorial; any other value keeps the title running.
						int titleResult = menuFacade.Update(pad);

                        if (titleResult == 1)
						{
							gameState.SetState(State.CountDown);
							CountDown.GetInstance().Reset();
							isNext = false;

							// Returning here skips the title's background update and the saving
							// indicator for this frame.
							return false;
						}
                        else if (titleResult == 3)
						{
							gameState.SetState(State.Tutorial);
							isNext = false;
							sTime.Reset();
							sTime.Start();
							Character.GetInstance().Restart();

							return false;
                        }
						
						// Behind the title menu the player (through its countdown update), the
						// stage and the camera keep animating.
						player.UpdateCountDown();
						stage.Update();
						gameCamera.Update(player, pad);
						break;
					case State.CountDown:
						ChangeInfo();
						int countDownResult = menuFacade.Update(pad);

						// Code 2 ends the countdown and starts play, resetting and starting the
						// timer, character, ghost recording and input recording before the first
						// Game frame.
						if (countDownResult == 2)
						{
							gameState.SetState(State.Game);
							sTime.Reset();
							sTime.Start();
							Character.GetInstance().Restart();
							ghost.ResetRec();
							ghost.Start();
							ir.ResetRec();
							ir.Start();

                            // A replay resumes at the speed last picked in a replay rather than at
                            // Normal.
                            if (gameState.IsReplay)
                            {
                                gameSpeed = lastGameSpeed;
                                Game1.GetObject.ChangeGameSpeed(gameSpeed);
                            }
							return false;
                        }
						
						//次の動作
						player.UpdateCountDown();
						stage.Update();
						gameCamera.Update(player, pad);
						break;
					case State.Game:
						// In a replay the recorded input drives the player; otherwise live pad
						// input does.
						if (gameState.IsReplay)
						{
							ir.Update();
							player.UpdateReplay();

							if (pad.GetButtonPush(PadButton.B))
							{
								// Successive B presses go Normal, Slow, Fast, then back to Normal.
								switch (gameSpeed)
								{
									case GameSpeed.Normal:
										gameSpeed = GameSpeed.Slow;
										break;
									case GameSpeed.Slow:
										gameSpeed = GameSpeed.Fast;
										break;
									case GameSpeed.Fast:
										gameSpeed = GameSpeed.Normal;
										break;
									default:
										break;
								}

								// The new speed is remembered for later replays, applied to the
								// game and passed to the input recorder.
								lastGameSpeed = gameSpeed;
								Game1.GetObject.ChangeGameSpeed(gameSpeed);
								ir.SetSelectSpeedWord(gameSpeed);
							}
						}
						else
						{
							player.Update(pad);
						}

						// The stage advances between the player's input update and UpdateAfter,
						// and the camera follows only after both.
						stage.Update();
						player.UpdateAfter();
						gameCamera.Update(player, pad);
						// The position is truncated to short before it is stored, so X = 12.7 is
						// recorded as 12.
						ghost.Add((short)player.Position.X, (short)player.Position.Y);
						ghost.Update();
						sTime.Update(_gameTime);
						ChangeInfo();

						//メニューにいく
						if (pad.GetButtonPush(PadButton.Start))
						{
							gameState.SetState(State.Pause);
							menuFacade.SetState(MenuState.Pause);
							Pause.GetInstance().Reset();
							gameCamera.SetPause(player);
							return false;
						}
						break;
					case State.Clear:
						// On the clear screen only the info toggles, the menu and the stage run;
						// the player and the timer are frozen.
						ChangeInfo();
						menuFacade.Update(pad);
						stage.Update();
						break;
					case State.Pause:
						// Pause codes: 1 resumes to Tutorial or Game depending on the selected
						// stage, 2 retries and 3 leaves for stage select.
						int pauseResult = menuFacade.Update(pad);
						ChangeInfo();

						if (pauseResult == 1)
						{
							if (StageSelect.GetInstance().IsTutorial)
							{
								gameState.SetState(State.Tutorial);
								menuFacade.SetState(MenuState.Tutorial);
							}
							else
							{
								gameState.SetState(State.Game);
								menuFacade.SetState(MenuState.Game);
							}
						}
						else if (pauseResult == 2)//リトライ
						{
							// A retry from the tutorial sets no leaf transition here; only the
							// replay speed reset below applies.
							if (!StageSelect.GetInstance().IsTutorial)
							{
								Leaf.GetInstance().ResetIn();
								menuFacade.SetState(MenuState.LeafInAnimeRetry);
							}

							// Leaving a replay puts the speed back to Normal but keeps
							// lastGameSpeed for later replays.
							if (gameState.IsReplay)
							{
								ResetGameSpeed();
							}
						}
						else if (pauseResult == 3)//セレクトに
						{
							// Tutorial, technique and replay exits use the tutorial-to-select
							// transition, and ordinary stages use the miss transition; both switch
							// to State.Miss.
							if (StageSelect.GetInstance().IsTutorial || StageSelect.GetInstance().IsTechnique || gameState.IsReplay)
							{
								Leaf.GetInstance().ResetIn();
								gameState.SetState(State.Miss);
								GameOver.GetInstance().Reset();
								menuFacade.SetState(MenuState.LeafInAnimeTutorialToSelect);
							}
							else
							{
								Leaf.GetInstance().ResetIn();
								gameState.SetState(State.Miss);
								GameOver.GetInstance().Reset();
								menuFacade.SetState(MenuState.LeafInAnimeMiss);
							}

							if (gameState.IsReplay)
							{
								ResetGameSpeed();
							}
						}

						break;
					case State.Miss:

						// On the miss screen only the hint can be toggled, not the ghost or the
						// background.
						if (pad.GetButtonPush(PadButton.Y))
						{
							stage.IsDrawHint = !stage.IsDrawHint;
						}

						menuFacade.Update(pad);

						break;
					case State.Tutorial:
						// Tutorial play works like normal play but without ghost recording or
						// replay, and it also updates the menu each frame.
						player.Update(pad);
						stage.Update();
						player.UpdateAfter();
						gameCamera.Update(player, pad);
						sTime.Update(_gameTime);

						ChangeInfo();

						//メニューにいく
						if (pad.GetButtonPush(PadButton.Start))
						{
							gameState.SetState(State.Pause);
							menuFacade.SetState(MenuState.Pause);
							Pause.GetInstance().Reset();
							gameCamera.SetPause(player);
							return false;
						}

						menuFacade.Update(pad);
						break;
				}

				// Reached only when the guide is hidden and no case returned early.
				if (isSaving)
				{
					nowSaving.Update();
					saveTime++;

					// With a save still pending, the counter drops back from 60 to 50, so the
					// check repeats every 10 frames until Save clears isSave.
					if (saveTime >= 60)
					{
						if (isSave)
						{
							saveTime = 50;
						}
						else
						{
							saveTime = 0;
							isSaving = false;
						}
					}
				}
			}
			
			// True on every frame after the guide has been visible for two or more frames in a
			// row; it requests an icon reload through IsGetIcon and sets the score presence.
			if (isLastVisible && Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
			{
				IsGetIcon = true;
				GamerPresenceSet.SetScore();
			}

			isLastVisible = Microsoft.Xna.Framework.GamerServices.Guide.IsVisible;

			return false;
		}

		/// <summary>
		/// ステージの情報を表示
		/// </summary>
		private void ChangeInfo()
		{
			//ヒント変更
			if (pad.GetButtonPush(PadButton.Y))
			{
				// Y, X and RB toggle the hint, the ghost and the background; called from the
				// countdown, play, clear, pause and tutorial updates.
				stage.IsDrawHint = !stage.IsDrawHint;
			}

			//ゴースト変更
			if (pad.GetButtonPush(PadButton.X))
			{
				stage.IsDrawGhost = !stage.IsDrawGhost;
			}

			//背景変更
			if (pad.GetButtonPush(PadButton.RB))
			{
				stage.ChangeBgType();
			}
		}

		/// <summary>
		/// 2D用描画(2D画像の後ろ出し[画像の後ろ側に描画されます])
		/// </summary>
		public void Draw2DBefore()
		{
			// Only the title draws 2D behind the 3D scene; the other listed states, and Tutorial,
			// draw nothing here.
			switch (gameState.NowState)
			{
				case State.Title:
					menuFacade.Draw2D();
					break;
				case State.CountDown:
				case State.Game:
				case State.Clear:
				case State.Pause:
				case State.Miss:
					break;
			}
		}

		/// <summary>
		/// 3D描画
		/// </summary>
		public void Draw3D()
		{
			switch (gameState.NowState)
			{
				case State.Title:
					// Without isNext, the title shows the stage in a small preview window instead
					// of full screen.
					if (isNext)
					{
						stage.Draw3D();
						player.Draw3D();
					}
					else
					{
						//カメラの調整
						Microsoft.Xna.Framework.Graphics.Viewport viewPort = Game1.GetObject.GraphicsDevice.Viewport;
						// Fixed 371x370 preview box at (214,155); the aspect must match or the
						// preview stretches, here 371 / 370 ≈ 1.003.
						viewPort.X = 214;
						viewPort.Y = 155;
						viewPort.Width = 371;
						viewPort.Height = 370;
						gameCamera.Aspect = (float)viewPort.Width / viewPort.Height;

						Game1.GetObject.GraphicsDevice.Viewport = viewPort;
						// The camera is updated after the aspect changes so the preview uses the
						// narrowed projection.
						gameCamera.UpdateStageSelect(pad);
						stage.Draw3D_2();
							
						//カメラの調整解除
						viewPort.Width = WindowSize.Width;
						viewPort.Height = WindowSize.Height;
						viewPort.X = 0;
						viewPort.Y = 0;
						gameCamera.Aspect = (float)WindowSize.Width / (float)WindowSize.Height;
						Game1.GetObject.GraphicsDevice.Viewport = viewPort;
					}
					break;
				case State.CountDown:
				case State.Game:
				case State.Clear:
				case State.Pause:
				case State.Miss:
				case State.Tutorial:
					stage.Draw3D();

					//ゴーストは３カウントのときは表示しない
					if (gameState.NowState != State.CountDown)
					{
						ghost.Draw3D();
					}

					player.Draw3D();
					break;
			}
		}

		/// <summary>
		/// 2D用描画(2D画像の前だし[画像の前側に描画されます])
		/// </summary>
		public void Draw2DAfter()
		{
			switch (gameState.NowState)
			{
				case State.Title:
					// Reads isNext through its property.
					if (IsNext)
					{
						stage.Draw2DAfter();

						if (StageSelect.GetInstance().IsTutorial)
						{
							menuFacade.Draw2D();
                        }
                        else
                        {
                            sTime.Draw2D();
                        }
					}
					// Stage select and the leaf overlay draw on the title whether or not isNext is
					// set.
					StageSelect.GetInstance().Draw2DAfter();
					Leaf.GetInstance().Draw2D();
					break;
				case State.CountDown:
					stage.Draw2DAfter();
					sTime.Draw2D();
					menuFacade.Draw2D();

					if (gameState.IsReplay)
					{
						ir.Draw2D();
					}
					break;
				case State.Game:
					stage.Draw2DAfter();
					sTime.Draw2D();

					if (gameState.IsReplay)
					{
						ir.Draw2D();
					}
					break;
				case State.Pause:
					stage.Draw2DAfter();

					// Pausing in the tutorial hides the timer.
					if (!StageSelect.GetInstance().IsTutorial)
					{
						sTime.Draw2D();
					}

					if(gameState.IsReplay)
					{
						ir.Draw2D();
                    }
					
					menuFacade.Draw2D();
					break;
				case State.Clear:
					sTime.Draw2D();
					menuFacade.Draw2D();
					break;
				case State.Miss:

					// A miss in the tutorial shows only the menu, without stage info or the timer.
					if (!StageSelect.GetInstance().IsTutorial)
					{
						stage.Draw2DAfter();
						sTime.Draw2D();
					}

					menuFacade.Draw2D();
					break;
				case State.Tutorial:
					stage.Draw2DAfter();
					menuFacade.Draw2D();
					break;
			}

			// The indicator is drawn only when a storage device is set, although Update counts its
			// frames either way.
			if (isSaving && DataManage.isSetDevice)
			{
				nowSaving.Draw2D();
			}
		}

		/// <summary>
		/// リプレイ中なければ使用
		/// ゲームスピードを高速にして遊ぶのをやめたときに使用
		/// </summary>
		public void ResetGameSpeed()
		{
			// Only gameSpeed is reset; lastGameSpeed is kept so the next replay countdown can
			// restore it.
			gameSpeed = GameSpeed.Normal;
			Game1.GetObject.ChangeGameSpeed(gameSpeed);
		}

		/// <summary>
		/// セーブ・ロード
		/// </summary>
		/// <param name="gameTime">ゲーム時間</param>
		public void Save(GameTime gameTime)
		{
			// Handles one request per call, in the order save, load, icon; a load requested
			// together with a save waits for a later call.
			if (isSave)
			{
				DataManage.SaveData();

				isSave = false;
			}
			else if (isLoad)
			{

                // Exactly one file set is chosen: technique stages load example files, replays
                // load the replay file and all other stages load the ghost for the current stage.
                if (StageSelect.GetInstance().IsTechnique)
                {
                    //エグザンプル用セーブファイルがあるならロード
                    if (StageSelect.GetInstance().IsExample)
                    {
                        // In example mode the ghost is also loaded, but only when the current
                        // stage has been cleared.
                        if (StageTime.GetInstance().IsNowStageClear)
                        {
                            DataManage.LoadGhostFile("Ghost" + stage.NowStageID);
                        }

                        DataManage.LoadExampleFile("Example" + StageManage.GetStageName(stage.NowStageID));
                    }
                    else
                    {
                        // Level 1 selects Gold, 2 Silver and any other value Bronze; for example
                        // stage 3 at level 2 loads "Technique" + the Technique3 name + "Silver".
                        // Stage numbers outside 1–5 load nothing.
                        byte level = StageSelect.GetInstance().TechniqueLevel;
                        byte stageNum = StageSelect.GetInstance().TechniqueStage;

                        switch (stageNum)
                        {
                            case 1:

                                if (level == 1)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique1) + "Gold");
                                }
                                else if (level == 2)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique1) + "Silver");
                                }
                                else
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique1) + "Bronze");
                                }

                                break;
                            case 2:

                                if (level == 1)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique2) + "Gold");
                                }
                                else if (level == 2)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique2) + "Silver");
                                }
                                else
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique2) + "Bronze");
                                }

                                break;
                            case 3:

                                if (level == 1)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique3) + "Gold");
                                }
                                else if (level == 2)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique3) + "Silver");
                                }
                                else
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique3) + "Bronze");
                                }
                                break;
                            case 4:

                                if (level == 1)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique4) + "Gold");
                                }
                                else if (level == 2)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique4) + "Silver");
                                }
                                else
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique4) + "Bronze");
                                }

                                break;
                            case 5:

                                if (level == 1)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique5) + "Gold");
                                }
                                else if (level == 2)
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique5) + "Silver");
                                }
                                else
                                {
                                    DataManage.LoadExampleFile("Technique" + StageManage.GetStageName(StageID.Technique5) + "Bronze");
                                }

                                break;
                            default:
                                break;
                        }
                    }
                }
                //リプレイ用セーブファイルがあるならその読み込み
                else if (GameState.GetInstance().IsReplay)
                {

                    DataManage.LoadReplayFile("Replay" + stage.NowStageID);
                }
                else {
                    DataManage.LoadGhostFile("Ghost" + stage.NowStageID);
                }

				// The flag is cleared through the property after the load call returns.
				IsLoad = false;
			}
			else if (isGetIcon)
			{
				// Runs only when no save or load is pending on this call.
				TextureManage.GetInstance().SetIconTexture();
				isGetIcon = false;
			}
		}

		/// <summary>
		/// セーブ
		/// </summary>
		public bool IsSave 
		{
			get 
			{
				return isSave;
			}
			set
			{
				// Ignored during replays, so a replay never saves; setting it to true also
				// restarts the saving indicator at frame 0.
				if (!gameState.IsReplay)
				{
					isSave = value;

					if (value)
					{
						isSaving = true;
						saveTime = 0;
					}
				}
			}
		}

		/// <summary>
		/// ロード
		/// </summary>
		public bool IsLoad 
		{
			get
			{
				return isLoad;
			}
			set
			{
				isLoad = value;
			}
		}

		/// <summary>
		/// 新記録ならtrue
		/// </summary>
		public bool IsNewRecord
		{
			get { return isNewRecord; }
			set
			{
				// A replay cannot mark a new record.
				if (!gameState.IsReplay)
				{
					isNewRecord = value;
				}
			}
		}

		/// <summary>
		/// 遷移フラグ[お試しステージ用]
		/// </summary>
		public bool IsNext
		{
			get { return isNext; }
			set { isNext = value; }
		}

		/// <summary>
		/// 習得情報に対応しているならtrue
		/// </summary>
		public bool IsGetIcon
		{
			set
			{
                // Write only; the flag stays false unless a gamer is signed in at the pad's index,
                // so Save skips the icon load otherwise.
                if (Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedInGamers[MyGamePad.Index] != null)
                {
                    isGetIcon = value;
                }
                else
                {
                    isGetIcon = false;
                }
			}
		}
	}
}
