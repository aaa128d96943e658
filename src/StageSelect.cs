/*
 * Runs the stage-select screen as a single lazily created instance: each frame Update reads the
 * gamepad, moves a selection index over 0 to 100 and returns 0 to stay, 1 to start play or 2 after
 * asking the game to exit. Index 0 means the tutorial, index 1 the technique stages, and every
 * index from 2 up maps to StageID (index - 2). Moving the selection calls SetStageNumber, Reset
 * and CheckIsPlayOk in turn, and Reset calls SetTime to fill the medal times and rank. Update and
 * those helpers set the flags byte, the selection and the sprites, and Draw2D and Draw2DAfter only
 * read them. Those flags and the other singletons' fields tell the caller which mode to load.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Ninja360
{
    // ステージセレクト
    class StageSelect
    {
        // 画像
        private MyTexture2D frame;
        /// <summary>
        /// The scroll title sprite; the two language branches below differ only in texture cells
        /// and pixel positions, not in which sprites exist.
        /// </summary>
        private MyTexture2D frameWord;
        private MyTexture2D aButton;
        private MyTexture2D enter;
        private MyTexture2D stageFrame;
        private MyTexture2D stageBack;
        /// <summary>
        /// Two digit sprites; SetStageNumber picks each digit by sliding StartX across one row of
        /// 64-pixel cells in the Word texture.
        /// </summary>
        private MyTexture2D[] number;
        /// <summary>
        /// Three target-time rows drawn beside the gold, silver and bronze icons, which share their
        /// Y values of 450, 490 and 530.
        /// </summary>
        private TargetTime[] targetTime;
        private MyTexture2D bestRecordWord;
        private MyTexture2D targetRecordWord;
        // 背景
        private BackID backNumber;
        // ステージ
        private int stage;
        /// <summary>
        /// Medal icons for the target-time rows; in the English layout they sit 40 pixels further
        /// right than in the Japanese one.
        /// </summary>
        private MyTexture2D gold;
        private MyTexture2D silver;
        private MyTexture2D bronze;
        private MyTexture2D rightArrow;
        private MyTexture2D leftArrow;
        private MyTexture2D upArrow;
        private MyTexture2D downArrow;
        private MyTexture2D rank;
        private MyTexture2D rankWord;
        /// <summary>
        /// Shows the stored clear time for the selected stage, filled by SetTime.
        /// </summary>
        private BestTime bestTime;
        private MyTexture2D end;
        private MyTexture2D sButton;
        /// <summary>
        /// frame2, aButton2 and end2 make up the exit-confirmation box that Draw2DAfter shows while
        /// IsEnd is set.
        /// </summary>
        private MyTexture2D frame2;
        private MyTexture2D aButton2;
        private MyTexture2D end2;
        private MyTexture2D xButton;
        private MyTexture2D replay;
        private MyTexture2D bButton;
        /// <summary>
        /// The example prompt and the B button are shown or hidden by Reset through their Alpha,
        /// not by separate flags.
        /// </summary>
        private MyTexture2D example;
        /// <summary>
        /// Supplies the message drawn when a stage is locked; CheckIsPlayOk passes it the stage
        /// count to show.
        /// </summary>
        private PlayCheckInfo playCheckInfo;
        /// <summary>
        /// Receives the clear-state tallies from SetRankTotal and is drawn on the tutorial entry.
        /// </summary>
        private RankTotal rankTotal;
        // 技術ステージレベル
        private byte tecLevel;
        /// <summary>
        /// Technique stage number, kept in 1 to 5 by the A-button cycle; tecLevel is instead set to
        /// 1, 2 or 3 by X, Y or B and stays 0 until one of those is pressed.
        /// </summary>
        private byte tecStage;
        // フラグ
        private byte flag;
        // ステージセレクトのシングルトン
        private static StageSelect stageSelect;
        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards, so the
        /// language branch in the constructor runs once and sprites never change if IsJapan changes
        /// later.
        /// </summary>
        public static StageSelect GetInstance()
        {
            if (stageSelect == null) stageSelect = new StageSelect();
            return stageSelect;
        }
        /// <summary>
        /// Builds every sprite for the current language, then sets the starting state: tutorial
        /// selected, first background, play allowed and technique stage 1.
        /// </summary>
        private StageSelect()
        {
            // Both branches create the same set of fields; only texture rectangles, positions and
            // the digit spacing (64 pixels Japanese, 40 English) differ.
            if (Game1.GetObject.IsJapan)
            {
                #region 日本語
                // 巻物
                frame = new MyTexture2D(TextureName.Makimono, 0, 0, 1280, 720);
                frame.Position = WindowSize.HalfSize;
                frame.SclX = 0.92f;

                // 巻物の(ステージセレクト)
                frameWord = new MyTexture2D(TextureName.Word, 416, 0, 64, 256);
                frameWord.PosX = 108;
                frameWord.PosY = 186;
                frameWord.SclX = 0.9f;
                frameWord.SclY = 0.9f;

                // Aボタン
                aButton = new MyTexture2D(TextureName.Word, 128, 896, 128, 128);
                aButton.PosX = 1015;
                aButton.PosY = 490;
                aButton.SclX = 0.3f;
                aButton.SclY = 0.3f;
                // 進める(決定)
                enter = new MyTexture2D(TextureName.Word, 0, 64, 128, 64);
                enter.PosX = 1075;
                enter.PosY = 490;
                enter.SclX = 0.5f;
                enter.SclY = 0.5f;

                // Xボタン
                xButton = new MyTexture2D(TextureName.Word, 384, 896, 128, 128);
                xButton.PosX = 1015;
                xButton.PosY = 450;
                xButton.SclX = 0.3f;
                xButton.SclY = 0.3f;
                // リプレイ
                replay = new MyTexture2D(TextureName.Word, 128, 0, 128, 64);
                replay.PosX = 1075;
                replay.PosY = 450;
                replay.SclX = 0.5f;
                replay.SclY = 0.5f;

                // Bボタン
                bButton = new MyTexture2D(TextureName.Word, 256, 896, 128, 128);
                bButton.PosX = 1015;
                bButton.PosY = 410;
                bButton.SclX = 0.3f;
                bButton.SclY = 0.3f;
                // 見本
                example = new MyTexture2D(TextureName.Word, 576, 512, 128, 64);
                example.PosX = 1075;
                example.PosY = 410;
                example.SclX = 0.5f;
                example.SclY = 0.5f;

                // Sボタン
                sButton = new MyTexture2D(TextureName.Word, 0, 896, 128, 128);
                sButton.PosX = 1015;
                sButton.PosY = 530;
                sButton.SclX = 0.3f;
                sButton.SclY = 0.3f;
                end = new MyTexture2D(TextureName.Word, 0, 512, 128, 64);
                end.PosX = 1075;
                end.PosY = 530;
                end.SclX = 0.5f;
                end.SclY = 0.5f;

                frame2 = new MyTexture2D(TextureName.Word, 512, 0, 512, 288);
                frame2.PosX = 640;
                frame2.PosY = 360;

                aButton2 = new MyTexture2D(TextureName.Word, 128, 896, 128, 128);
                aButton2.PosX = 565;
                aButton2.PosY = 360;
                aButton2.SclX = 0.5f;
                aButton2.SclY = 0.5f;

                end2 = new MyTexture2D(TextureName.Word, 0, 512, 128, 64);
                end2.PosX = 670;
                end2.PosY = 360;

                gold = new MyTexture2D(TextureName.Object, 0, 224, 64, 64);
                gold.PosX = 660;
                gold.PosY = 450;
                gold.SclX = 0.6f;
                gold.SclY = 0.6f;
                silver = new MyTexture2D(TextureName.Object, 64, 224, 64, 64);
                silver.PosX = 660;
                silver.PosY = 490;
                silver.SclX = 0.6f;
                silver.SclY = 0.6f;
                bronze = new MyTexture2D(TextureName.Object, 128, 224, 64, 64);
                bronze.PosX = 660;
                bronze.PosY = 530;
                bronze.SclX = 0.6f;
                bronze.SclY = 0.6f;

                // 背景
                stageBack = new MyTexture2D(TextureName.BackTex, 0, 0, 512, 512);
                stageBack.PosX = 400;
                stageBack.PosY = 340;
                stageBack.SclX = 0.8f;
                stageBack.SclY = 0.8f;
                stageBack.Alpha = 255;

                // ステージフレーム
                stageFrame = new MyTexture2D(TextureName.Frame, 0, 0, 512, 512);
                stageFrame.PosX = 400;
                stageFrame.PosY = 340;
                stageFrame.SclX = 0.8f;
                stageFrame.SclY = 0.8f;

                // 目標タイム
                targetTime = new TargetTime[3];
                // Each row needs its own instance before SetPosY can place it.
                for (int i = 0; i < targetTime.Length; i++) targetTime[i] = new TargetTime();
                targetTime[0].SetPosY(450);
                targetTime[1].SetPosY(490);
                targetTime[2].SetPosY(530);

                // 数字
                number = new MyTexture2D[2];
                // Both digits start on the cell at StartX 0, the same column SetStageNumber gives
                // for index 0, so the first frame already shows the right number.
                for (int i = 0; i < number.Length; i++)
                {
                    number[i] = new MyTexture2D(TextureName.Word, 0, 768, 64, 64);
                    number[i].PosX = 830 + i * 64;
                    number[i].PosY = 160;
                }

                leftArrow = new MyTexture2D(TextureName.Word, 768, 832, 64, 64);
                leftArrow.PosX = 760;
                leftArrow.PosY = 160;
                rightArrow = new MyTexture2D(TextureName.Word, 832, 832, 64, 64);
                rightArrow.PosX = 964;
                rightArrow.PosY = 160;

                upArrow = new MyTexture2D(TextureName.Word, 768, 832, 64, 64);
                upArrow.PosX = 398;
                upArrow.PosY = 115;
                // The vertical arrows reuse the left and right arrow cells from the Word texture,
                // turned through Rotation; their resting scale of 0.8 is the value UpdateArrow
                // shrinks back to.
                upArrow.Rotation = 90;
                upArrow.SclX = 0.8f;
                upArrow.SclY = 0.8f;
                downArrow = new MyTexture2D(TextureName.Word, 832, 832, 64, 64);
                downArrow.PosX = 398;
                downArrow.PosY = 565;
                downArrow.Rotation = 90;
                downArrow.SclX = 0.8f;
                downArrow.SclY = 0.8f;

                // 記録
                bestRecordWord = new MyTexture2D(TextureName.Word, 0, 384, 256, 64);
                bestRecordWord.PosX = 750;
                bestRecordWord.PosY = 230;
                targetRecordWord = new MyTexture2D(TextureName.Word, 0, 320, 256, 64);
                targetRecordWord.PosX = 750;
                targetRecordWord.PosY = 390;

                // 記録
                bestTime = new BestTime();

                // ランク
                rank = new MyTexture2D(TextureName.Object, 384, 0, 128, 128);
                rank.PosX = 1050;
                rank.PosY = 325;

                // 文字
                rankWord = new MyTexture2D(TextureName.Word, 0, 448, 128, 64);
                rankWord.PosX = 1050;
                rankWord.PosY = 230;
                #endregion
            }
            else
            {
                #region 英語
                // 巻物
                frame = new MyTexture2D(TextureName.Makimono, 0, 0, 1280, 720);
                frame.Position = WindowSize.HalfSize;
                frame.SclX = 0.92f;

                // 巻物の(ステージセレクト)
                frameWord = new MyTexture2D(TextureName.Word, 416, 0, 64, 256);
                frameWord.PosX = 108;
                frameWord.PosY = 180;
                frameWord.SclX = 0.9f;
                frameWord.SclY = 0.9f;

                // Aボタン
                aButton = new MyTexture2D(TextureName.Word, 128, 896, 128, 128);
                aButton.PosX = 1000;
                aButton.PosY = 490;
                aButton.SclX = 0.3f;
                aButton.SclY = 0.3f;
                // 進める(決定)
                enter = new MyTexture2D(TextureName.Word, 0, 0, 160, 64);
                enter.PosX = 1062;
                enter.PosY = 490;
                enter.SclX = 0.5f;
                enter.SclY = 0.5f;

                // Xボタン
                xButton = new MyTexture2D(TextureName.Word, 384, 896, 128, 128);
                xButton.PosX = 1000;
                xButton.PosY = 450;
                xButton.SclX = 0.3f;
                xButton.SclY = 0.3f;
                // リプレイ
                replay = new MyTexture2D(TextureName.Word, 160, 0, 192, 64);
                replay.PosX = 1070;
                replay.PosY = 450;
                replay.SclX = 0.5f;
                replay.SclY = 0.5f;

                // Bボタン
                bButton = new MyTexture2D(TextureName.Word, 256, 896, 128, 128);
                bButton.PosX = 1000;
                bButton.PosY = 410;
                bButton.SclX = 0.3f;
                bButton.SclY = 0.3f;
                // 見本
                example = new MyTexture2D(TextureName.Word, 800, 640, 224, 64);
                example.PosX = 1078;
                example.PosY = 410;
                example.SclX = 0.5f;
                example.SclY = 0.5f;

                // Sボタン
                sButton = new MyTexture2D(TextureName.Word, 0, 896, 128, 128);
                sButton.PosX = 1000;
                sButton.PosY = 530;
                sButton.SclX = 0.3f;
                sButton.SclY = 0.3f;
                end = new MyTexture2D(TextureName.Word, 128, 256, 128, 64);
                end.PosX = 1054;
                end.PosY = 530;
                end.SclX = 0.5f;
                end.SclY = 0.5f;

                frame2 = new MyTexture2D(TextureName.Word, 512, 0, 512, 288);
                frame2.PosX = 640;
                frame2.PosY = 360;

                aButton2 = new MyTexture2D(TextureName.Word, 128, 896, 128, 128);
                aButton2.PosX = 565;
                aButton2.PosY = 360;
                aButton2.SclX = 0.5f;
                aButton2.SclY = 0.5f;

                end2 = new MyTexture2D(TextureName.Word, 128, 256, 128, 64);
                end2.PosX = 670;
                end2.PosY = 360;

                gold = new MyTexture2D(TextureName.Object, 0, 224, 64, 64);
                gold.PosX = 700;
                gold.PosY = 450;
                gold.SclX = 0.6f;
                gold.SclY = 0.6f;
                silver = new MyTexture2D(TextureName.Object, 64, 224, 64, 64);
                silver.PosX = 700;
                silver.PosY = 490;
                silver.SclX = 0.6f;
                silver.SclY = 0.6f;
                bronze = new MyTexture2D(TextureName.Object, 128, 224, 64, 64);
                bronze.PosX = 700;
                bronze.PosY = 530;
                bronze.SclX = 0.6f;
                bronze.SclY = 0.6f;

                // 背景
                stageBack = new MyTexture2D(TextureName.BackTex, 0, 0, 512, 512);
                stageBack.PosX = 400;
                stageBack.PosY = 340;
                stageBack.SclX = 0.8f;
                stageBack.SclY = 0.8f;
                stageBack.Alpha = 255;

                // ステージフレーム
                stageFrame = new MyTexture2D(TextureName.Frame, 0, 0, 512, 512);
                stageFrame.PosX = 400;
                stageFrame.PosY = 340;
                stageFrame.SclX = 0.8f;
                stageFrame.SclY = 0.8f;

                // 目標タイム
                targetTime = new TargetTime[3];
                for (int i = 0; i < targetTime.Length; i++) targetTime[i] = new TargetTime();
                targetTime[0].SetPosY(450);
                targetTime[1].SetPosY(490);
                targetTime[2].SetPosY(530);

                // 数字
                number = new MyTexture2D[2];
                for (int i = 0; i < number.Length; i++)
                {
                    number[i] = new MyTexture2D(TextureName.Word, 0, 832, 64, 64);
                    number[i].PosX = 842 + i * 40;
                    number[i].PosY = 160;
                }

                leftArrow = new MyTexture2D(TextureName.Word, 768, 832, 64, 64);
                leftArrow.PosX = 760;
                leftArrow.PosY = 160;
                rightArrow = new MyTexture2D(TextureName.Word, 832, 832, 64, 64);
                rightArrow.PosX = 964;
                rightArrow.PosY = 160;

                upArrow = new MyTexture2D(TextureName.Word, 768, 832, 64, 64);
                upArrow.PosX = 398;
                upArrow.PosY = 115;
                upArrow.Rotation = 90;
                upArrow.SclX = 0.8f;
                upArrow.SclY = 0.8f;
                downArrow = new MyTexture2D(TextureName.Word, 832, 832, 64, 64);
                downArrow.PosX = 398;
                downArrow.PosY = 565;
                downArrow.Rotation = 90;
                downArrow.SclX = 0.8f;
                downArrow.SclY = 0.8f;

                // 記録
                bestRecordWord = new MyTexture2D(TextureName.Word, 160, 128, 192, 64);
                bestRecordWord.PosX = 726;
                bestRecordWord.PosY = 230;
                targetRecordWord = new MyTexture2D(TextureName.Word, 0, 192, 320, 64);
                targetRecordWord.PosX = 790;
                targetRecordWord.PosY = 390;

                // 記録
                bestTime = new BestTime();

                // ランク
                rank = new MyTexture2D(TextureName.Object, 384, 0, 128, 128);
                rank.PosX = 1050;
                rank.PosY = 325;

                // 文字
                rankWord = new MyTexture2D(TextureName.Word, 0, 256, 128, 64);
                rankWord.PosX = 1050;
                rankWord.PosY = 230;
                #endregion
            }

            // Cached here so CheckIsPlayOk, SetRankTotal and the draw methods don't look the
            // singletons up each call.
            playCheckInfo = PlayCheckInfo.GetInstance();
            rankTotal = RankTotal.GetInstance();

            // backNumber starts at the first background, which hides the up arrow until Down is
            // pressed.
            backNumber = BackID.Jounai;
            stage = 0;
            IsFirstIn = true;
            IsEnd = false;
            IsTutorial = false;
            IsTechnique = false;
            IsPlayOk = true;

            // tecStage starts at 1 so Reset maps the first technique pick to Technique1; tecLevel
            // is left at its default 0.
            tecStage = 1;
        }
        // 更新
        public int Update(MyGamePad _pad)
        {
            // While the exit box is open only Start, B and A are read; otherwise the whole
            // selection input chain below runs.
            if (!IsEnd)
            {
                // Holding Back shows the credits and returns at once, so no other input,
                // background fade or arrow easing happens on those frames.
                if (_pad.GetButtonPress(PadButton.Back))
                {
                    IsDrawCredit = true;
                    return 0;
                }
                // Cleared on every frame Back is not held, so the credits disappear as soon as the
                // button is released.
                IsDrawCredit = false;

                // Runs only on the first Update call: sets presence, requests the icon and builds
                // the tutorial preview to match index 0.
                if (IsFirstIn)
                {
                    IsFirstIn = false;
                    GamerPresenceSet.SetScore();
                    GameMain.GetInstance().IsGetIcon = true;
                    Stage.GetInstance().CreateStage(StageID.Tutorial01);
                }

                // In trial mode an open Guide swallows all input, and X on an index above 11 opens
                // the marketplace for a signed-in Live gamer instead of starting a replay.
                if (Guide.IsTrialMode)
                {
                    // ガイド表示中なら戻る
                    if (Guide.IsVisible) return 0;

                    // Xボタンでマーケットプレイスに飛べるように
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MyGamePad.Index] != null &&
                        Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MyGamePad.Index].IsSignedInToLive &&
                        stage > 11 && _pad.GetButtonPush(PadButton.X))
                    {
                        // Returning here keeps the same X push from reaching the replay branch
                        // further down.
                        Guide.ShowMarketplace(MyGamePad.Index);
                        return 0;
                    }
                }

                // Aで決定
                if (_pad.GetButtonPush(PadButton.A))
                {
                    // Mode flags and replay are cleared first so a mode from an earlier pick never
                    // carries into this one; each branch below sets only what it needs.
                    IsTechnique = false;
                    IsTutorial = false;
                    IsExample = false;
                    GameState.GetInstance().IsReplay = false;
                    // For the tutorial no other check is made, so control falls through to the
                    // shared exit at the end of this block and returns 1.
                    if (stage == 0)
                    {
                        // チュートリアル
                        IsTutorial = true;
                    }
                    else if (stage == 1)
                    {
                        #region 技術
                        // A does not start a technique stage; it steps tecStage 1 to 5 and wraps
                        // (5 goes to 1), rebuilding the preview, but only when Stage is not busy
                        // creating one.
                        if (!Stage.GetInstance().IsCreate)
                        {
                            tecStage++;
                            if (tecStage > 5) tecStage = 1;
                            Reset();
                        }
                        return 0;
                        #endregion
                    }
                    else
                    {
                        // ステージ 「プレイok」か「全部押しての起動」でないとはじく
                        if (IsPlayOk)
                        {
                            // Clear state 4 starts the stage with IsNowStageClear false; any other
                            // state sets it to true together with IsLoad, but only when
                            // DataManage.isSetDevice is true.
                            if (ClearState.GetInstance().GetClearState((StageID)stage - 2) != 4)
                            {
                                if (DataManage.isSetDevice)
                                {
                                    StageTime.GetInstance().IsNowStageClear = true;
                                    GameMain.GetInstance().IsLoad = true;
                                }
                            }
                            else
                            {
                                StageTime.GetInstance().IsNowStageClear = false;
                            }
                        }
                        else if (_pad.GetButtonPress(PadButton.LS) && _pad.GetButtonPress(PadButton.RS))
                        {
                            // The LS+RS hold can start a locked stage only outside trial mode, and
                            // then with IsNowStageClear and IsLoad both false.
                            if (Guide.IsTrialMode)
                            {
                                return 0;
                            }
                            else
                            {
                                StageTime.GetInstance().IsNowStageClear = false;
                                GameMain.GetInstance().IsLoad = false;
                            }
                        }
                        else return 0;
                    }
                    // Every path that starts play from A ends here: store the chosen background,
                    // play the wind sound and return 1 to the caller.
                    Stage.GetInstance().Back = backNumber;
                    Sound.GetObject().PlaySE(SeID.Wind);
                    return 1;
                }
                else if (_pad.GetButtonPush(PadButton.X))
                {
                    // X starts a replay for a real stage only when a storage device is set and the
                    // clear state is not 4, the same test Draw2D uses to show the replay prompt; a
                    // locked stage also needs LS+RS held.
                    if (stage >= 2)
                    {
                        #region ステージ
                        // ステージ 「プレイok」か「全部押しての起動」でないとはじく
                        if (IsPlayOk)
                        {
                            // リプレイ有り AND プレイ済み ならリプレイシーン
                            if (DataManage.isSetDevice && ClearState.GetInstance().GetClearState((StageID)stage - 2) != 4)
                            {
                                // The replay path sets IsNowStageClear false but IsReplay and
                                // IsLoad true, so the caller loads saved data rather than starting
                                // a fresh run.
                                Stage.GetInstance().Back = backNumber;
                                Sound.GetObject().PlaySE(SeID.Wind);
                                IsTechnique = false;
                                IsTutorial = false;
                                IsExample = false;
                                StageTime.GetInstance().IsNowStageClear = false;
                                GameState.GetInstance().IsReplay = true;
                                GameMain.GetInstance().IsLoad = true;
                                return 1;
                            }
                        }
                        else if (_pad.GetButtonPress(PadButton.LS) && _pad.GetButtonPress(PadButton.RS))
                        {
                            // リプレイ有り
                            if (DataManage.isSetDevice && ClearState.GetInstance().GetClearState((StageID)stage - 2) != 4)
                            {
                                // Same state as the unlocked replay path, reached only while LS
                                // and RS are both held.
                                Stage.GetInstance().Back = backNumber;
                                Sound.GetObject().PlaySE(SeID.Wind);
                                IsTechnique = false;
                                IsTutorial = false;
                                IsExample = false;
                                StageTime.GetInstance().IsNowStageClear = false;
                                GameState.GetInstance().IsReplay = true;
                                GameMain.GetInstance().IsLoad = true;
                                return 1;
                            }
                        }
                        #endregion
                    }
                    else if (stage == 1)
                    {
                        // On the technique entry X, Y and B each start a replay of the selected
                        // technique stage at levels 1, 2 and 3 respectively.
                        tecLevel = 1;
                        IsTechnique = true;
                        IsTutorial = false;
                        IsExample = false;
                        StageTime.GetInstance().IsNowStageClear = false;

                        GameState.GetInstance().IsReplay = true;
                        GameMain.GetInstance().IsLoad = true;
                        Stage.GetInstance().Back = backNumber;
                        Sound.GetObject().PlaySE(SeID.Wind);
                        return 1;
                    }
                }
                else if (_pad.GetButtonPush(PadButton.B))
                {
                    // レベル3
                    if (stage == 1)
                    {
                        // B on the technique entry picks level 3; on a real stage the same button
                        // means the example instead.
                        tecLevel = 3;
                        IsTechnique = true;
                        IsTutorial = false;
                        IsExample = false;
                        StageTime.GetInstance().IsNowStageClear = false;

                        GameState.GetInstance().IsReplay = true;
                        GameMain.GetInstance().IsLoad = true;
                        Stage.GetInstance().Back = backNumber;
                        Sound.GetObject().PlaySE(SeID.Wind);
                        return 1;
                    }
                    else if (stage >= 2)
                    {
                        // ステージ 「プレイok」か「全部押しての起動」でないとはじく
                        if (IsPlayOk)
                        {
                            // まだ見本を見てないならリプレイ
                            if (ClearState.GetInstance().GetClearState((StageID)stage - 2) <= 1)
                            {
                                // The example starts only when the clear state is 1 or below, the
                                // same test Reset uses to show the B prompt; IsTechnique is set
                                // alongside IsExample.
                                IsTechnique = true;
                                IsTutorial = false;
                                IsExample = true;

                                GameState.GetInstance().IsReplay = true;
                                GameMain.GetInstance().IsLoad = true;
                                if (DataManage.isSetDevice) StageTime.GetInstance().IsNowStageClear = true;
                                else StageTime.GetInstance().IsNowStageClear = false;

                                Stage.GetInstance().Back = backNumber;
                                Sound.GetObject().PlaySE(SeID.Wind);
                                return 1;
                            }
                        }
                        else if (!Guide.IsTrialMode)
                        {
                            // まだ見本を見てないならリプレイ
                            if (_pad.GetButtonPress(PadButton.LS) && _pad.GetButtonPress(PadButton.RS))
                            {
                                // The LS+RS path outside trial mode starts the example without
                                // checking the clear state.
                                IsTechnique = true;
                                IsTutorial = false;
                                IsExample = true;

                                GameState.GetInstance().IsReplay = true;
                                GameMain.GetInstance().IsLoad = true;
                                if (DataManage.isSetDevice) StageTime.GetInstance().IsNowStageClear = true;
                                else StageTime.GetInstance().IsNowStageClear = false;

                                Stage.GetInstance().Back = backNumber;
                                Sound.GetObject().PlaySE(SeID.Wind);
                                return 1;
                            }
                        }
                    }
                }
                else if (_pad.GetButtonPush(PadButton.Y))
                {
                    // レベル2
                    if (stage == 1)
                    {
                        // Y on the technique entry picks level 2; on any other index Y does
                        // nothing.
                        tecLevel = 2;
                        IsTechnique = true;
                        IsTutorial = false;
                        IsExample = false;
                        StageTime.GetInstance().IsNowStageClear = false;

                        GameState.GetInstance().IsReplay = true;
                        GameMain.GetInstance().IsLoad = true;
                        Stage.GetInstance().Back = backNumber;
                        Sound.GetObject().PlaySE(SeID.Wind);
                        return 1;
                    }
                }
                // Startで終了確認
                else if (_pad.GetButtonPush(PadButton.Start)) IsEnd = true;
                // 左で選んだステージの前のステージに
                else if (_pad.GetButtonPush(PadButton.Left) || _pad.IsEnterLSL || _pad.IsInputLSL)
                {
                    // Index range is 0 to 100 and wraps: stepping left from 0 gives -1, which
                    // becomes 100.
                    stage--;
                    // ステージ数を超えたら最後のステージ
                    if (stage <= -1) stage = 100;
                    // ステージナンバーをセット
                    SetStageNumber();
                    // The arrow pops to 1.5 and UpdateArrow shrinks it back by 0.05 a frame,
                    // taking 10 frames to reach 1.
                    leftArrow.SclX = 1.5f;
                    leftArrow.SclY = 1.5f;
                    // ステージを再生成
                    Reset();
                    Sound.GetObject().PlaySE(SeID.StageChange);
                    CheckIsPlayOk();
                }
                // 右で選んだステージの次のステージに
                else if (_pad.GetButtonPush(PadButton.Right) || _pad.IsEnterLSR || _pad.IsInputLSR)
                {
                    // Stepping right from 100 gives 101, which wraps to 0.
                    stage++;
                    // ステージ数を超えたら最初のステージ
                    if (stage >= 101) stage = 0;
                    // ステージナンバーをセット
                    SetStageNumber();
                    rightArrow.SclX = 1.5f;
                    rightArrow.SclY = 1.5f;
                    // ステージを再生成
                    Reset();
                    Sound.GetObject().PlaySE(SeID.StageChange);
                    CheckIsPlayOk();
                }
                // 上で選んだステージを上の背景で読み込む
                else if (_pad.GetButtonPush(PadButton.Up) || _pad.IsEnterLSU || _pad.IsInputLSU)
                {
                    // Backgrounds do not wrap: Up stops at Jounai and Down at Chikurin, and the
                    // arrows for a blocked direction are not drawn.
                    if (backNumber > BackID.Jounai)
                    {
                        backNumber--;
                        stageBack.Alpha = 100;
                        upArrow.SclX = 1.2f;
                        upArrow.SclY = 1.2f;
                        Sound.GetObject().PlaySE(SeID.StageChange);
                        SetBack();
                    }
                }
                // 下で選んだステージを下の背景で読み込む
                else if (_pad.GetButtonPush(PadButton.Down) || _pad.IsEnterLSD || _pad.IsInputLSD)
                {
                    // Dropping stageBack.Alpha to 100 makes the new background fade in, since
                    // Update raises Alpha by 7 each frame while it is below 255.
                    if (backNumber < BackID.Chikurin)
                    {
                        backNumber++;
                        stageBack.Alpha = 100;
                        downArrow.SclX = 1.2f;
                        downArrow.SclY = 1.2f;
                        Sound.GetObject().PlaySE(SeID.StageChange);
                        SetBack();
                    }
                }
                // 5ステージ前の
                else if (_pad.GetButtonPush(PadButton.LB))
                {
                    // The jump by five does not keep the remainder on wrapping: from index 3 it
                    // reaches -2 and becomes 100, not 98.
                    stage -= 5;
                    // ステージ数を超えたら最後のステージ
                    if (stage <= -1) stage = 100;
                    // ステージナンバーをセット
                    SetStageNumber();
                    leftArrow.SclX = 1.5f;
                    leftArrow.SclY = 1.5f;
                    // ステージを再生成
                    Reset();
                    Sound.GetObject().PlaySE(SeID.StageChange);
                    CheckIsPlayOk();
                }
                // 5ステージ後の
                else if (_pad.GetButtonPush(PadButton.RB))
                {
                    // From 98 it reaches 103 and wraps to 0, not 2.
                    stage += 5;
                    // ステージ数を超えたら最初のステージ
                    if (stage >= 101) stage = 0;
                    // ステージナンバーをセット
                    SetStageNumber();
                    rightArrow.SclX = 1.5f;
                    rightArrow.SclY = 1.5f;
                    // ステージを再生成
                    Reset();
                    Sound.GetObject().PlaySE(SeID.StageChange);
                    CheckIsPlayOk();
                }
            }
            else
            {
                // 終了確認
                if (_pad.GetButtonPush(PadButton.Start) || _pad.GetButtonPush(PadButton.B)) IsEnd = false;
                else if (_pad.GetButtonPush(PadButton.A)) { Game1.GetObject.Exit(); return 2; }
            }

            // 背景のフェードイン
            if (stageBack.Alpha < 255) stageBack.Alpha += 7;
            // ナンバーのサイズ戻し
            for (int i = 0; i < number.Length; i++)
            {
                // A popped digit drops from 1.5 by 0.1 each frame and is clamped to exactly 1
                // after 5 frames, so float rounding never leaves it slightly off.
                if (number[i].SclX > 1)
                {
                    number[i].SclX -= 0.1f;
                    number[i].SclY -= 0.1f;
                    if (number[i].SclX <= 1)
                    {
                        number[i].SclX = 1f;
                        number[i].SclY = 1f;
                    }
                }
            }
            // Runs on every frame that gets this far, including frames with the exit box open.
            UpdateArrow();
            return 0;
        }
        // 矢印
        private void UpdateArrow()
        {
            // ←
            if (leftArrow.SclX > 1)
            {
                // Left and right arrows rest at scale 1; the vertical arrows below rest at 0.8 and
                // start from 1.2, so they take 8 frames to settle.
                leftArrow.SclX -= 0.05f;
                leftArrow.SclY -= 0.05f;
                if (leftArrow.SclX <= 1)
                {
                    leftArrow.SclX = 1;
                    leftArrow.SclY = 1;
                }
            }
            // →
            if (rightArrow.SclX > 1)
            {
                rightArrow.SclX -= 0.05f;
                rightArrow.SclY -= 0.05f;
                if (rightArrow.SclX <= 1)
                {
                    rightArrow.SclX = 1;
                    rightArrow.SclY = 1;
                }
            }
            // ↑
            if (upArrow.SclX > 0.8f)
            {
                upArrow.SclX -= 0.05f;
                upArrow.SclY -= 0.05f;
                if (upArrow.SclX <= 0.8f)
                {
                    upArrow.SclX = 0.8f;
                    upArrow.SclY = 0.8f;
                }
            }
            // ↓
            if (downArrow.SclX > 0.8f)
            {
                downArrow.SclX -= 0.05f;
                downArrow.SclY -= 0.05f;
                if (downArrow.SclX <= 0.8f)
                {
                    downArrow.SclX = 0.8f;
                    downArrow.SclY = 0.8f;
                }
            }
        }
        // ステージナンバーの設定
        private void SetStageNumber()
        {
            // The old cells are kept so only a digit that actually changed gets the pop effect.
            int number0 = number[0].StartX;
            int number1 = number[1].StartX;
            // The number shown is index - 1. For index 17: 16 / 10 = 1 gives StartX 64 and 16 % 10
            // = 6 gives StartX 384. For index 100: 99 gives StartX 576 for both digits.
            number[0].StartX = (stage - 1) / 10 * 64;
            number[1].StartX = (stage - 1) % 10 * 64;
            // The tens digit pops whenever its cell changes, for example going from index 10 to 11
            // (9 to 10).
            if (number0 != number[0].StartX)
            {
                number[0].SclX = 1.5f;
                number[0].SclY = 1.5f;
            }
            if (number1 != number[1].StartX)
            {
                // Index 0 gives (0 - 1) % 10 = -1 in C#, so StartX becomes -64 and is clamped to
                // 0; the pop is skipped if that digit already showed cell 0.
                if (number[1].StartX < 0)
                {
                    number[1].StartX = 0;
                    if (number1 != 0)
                    {
                        number[1].SclX = 1.5f;
                        number[1].SclY = 1.5f;
                    }
                }
                else
                {
                    number[1].SclX = 1.5f;
                    number[1].SclY = 1.5f;
                }
            }
        }
        // 背景をセット
        private void SetBack()
        {
            // The background texture is split into four 512-pixel cells, and each BackID selects
            // one corner by StartX and StartY.
            switch (backNumber)
            {
                case BackID.Jounai: stageBack.StartX = 0; stageBack.StartY = 0; break;
                case BackID.Shiro: stageBack.StartX = 512; stageBack.StartY = 0; break;
                case BackID.Kouyou: stageBack.StartX = 0; stageBack.StartY = 512; break;
                case BackID.Chikurin: stageBack.StartX = 512; stageBack.StartY = 512; break;
            }
        }
        // プレイokか
        private void CheckIsPlayOk()
        {
            // Indexes 0 to 6 (tutorial, technique and the first five real stages) are always
            // playable; later ones unlock in groups of five.
            if (stage > 6)
            {
                // 二ステージ〜五ステージは除く
                int stageNum = (stage - 7) / 5;
                // Groups of five: indexes 7 to 11 give stageNum 0, 12 to 16 give 1, and so on;
                // checkStageNum + 5 is the count sent to the lock message.
                int checkStageNum = stageNum * 5;
                // プレイ済みの数確認用
                int numA = 0;
                // The three tallies nest: numA counts clear state 0, numB counts states 0 and 1,
                // and numC counts states 0 to 2, over every StageID from Stage001 up to StageNum.
                int numB = 0;
                int numC = 0;
                ClearState clearState = ClearState.GetInstance();
                for (StageID id = StageID.Stage001; (int)id < (int)StageID.StageNum; id++)
                {
                    switch (clearState.GetClearState(id))
                    {
                        case 0:
                            numA++;
                            numB++;
                            numC++;
                            break;
                        case 1:
                            numB++;
                            numC++;
                            break;
                        case 2:
                            numC++;
                            break;
                    }
                }
                // After the increment n is the group number from 1. For index 12, n = 2, so the
                // stage opens with 4 stages at state 0, or 6 at 1 or below, or 8 at 2 or below.
                stageNum++;
                // Any one of the three thresholds is enough, so stages at better clear states
                // unlock groups with fewer of them.
                if (numA >= 2 * stageNum || numB >= 3 * stageNum || numC >= 4 * stageNum)
                {
                    IsPlayOk = true;
                    // Trial mode locks every index above 11 even when the thresholds are met, and
                    // shows the same message count.
                    if (Guide.IsTrialMode && stage > 11)
                    {
                        IsPlayOk = false;
                        playCheckInfo.SetNumber(checkStageNum + 5);
                    }
                }
                else
                {
                    IsPlayOk = false;
                    // For index 12 this passes 5 + 5 = 10.
                    playCheckInfo.SetNumber(checkStageNum + 5);
                }
            }
            else IsPlayOk = true;
        }
        // ランク構造体に記録をセット
        public void SetRankTotal()
        {
            // Counts clear states with the same nested tallies as CheckIsPlayOk and hands all
            // three to the RankTotal singleton.
            int numA = 0;
            int numB = 0;
            int numC = 0;
            ClearState clearState = ClearState.GetInstance();
            for (StageID id = StageID.Stage001; (int)id < (int)StageID.StageNum; id++)
            {
                switch (clearState.GetClearState(id))
                {
                    case 0:
                        numA++;
                        numB++;
                        numC++;
                        break;
                    case 1:
                        numB++;
                        numC++;
                        break;
                    case 2:
                        numC++;
                        break;
                }
            }
            rankTotal.SetNum(numA, numB, numC);
        }
        // 再生成
        public void Reset()
        {
            // Rebuilds the preview stage for the current index through the Stage singleton; Update
            // calls this after every change of selection, and also when tecStage changes.
            if (stage == 0)
            {
                Stage.GetInstance().CreateStage(StageID.Tutorial01);
                bButton.Alpha = 0;
                example.Alpha = 0;
            }
            else if (stage == 1)
            {
                // Technique stages are laid out consecutively from Technique1, so tecStage 1..5
                // maps to Technique1..Technique1+4.
                Stage.GetInstance().CreateStage(StageID.Technique1 + tecStage - 1);
                bButton.Alpha = 0;
                example.Alpha = 0;
            }
            else
            {
                // Real stages also refresh the medal times and rank, which the tutorial and
                // technique entries never show.
                Stage.GetInstance().CreateStage((StageID)stage - 2);
                SetTime();
                // The B example prompt is visible only while the clear state is 1 or below,
                // matching the check the B button makes before starting the example.
                if (ClearState.GetInstance().GetClearState((StageID)stage - 2) <= (byte)1)
                {
                    bButton.Alpha = 255;
                    example.Alpha = 255;
                }
                else
                {
                    bButton.Alpha = 0;
                    example.Alpha = 0;
                }
            }

            // Resets the fade so a newly picked stage appears at full opacity even if a background
            // fade was still running.
            stageBack.Alpha = 255;
        }
        // 記録のセット
        public void SetTime()
        {
            // Only real stages have target and best times; for indexes 0 and 1 this just sets
            // stageBack to full opacity.
            if (stage >= 2)
            {
                string gt = "95999";
                string st = "95999";
                string bt = "95999";
                // Fills the gold, silver and bronze limits for the stage as numeric strings in the
                // same units as the stored best time.
                TargetTimeManage.GetTargetTime((StageID)stage - 2, out gt, out st, out bt);
                targetTime[0].SetTime(gt);
                targetTime[1].SetTime(st);
                targetTime[2].SetTime(bt);

                // The best time is read back as a string and shown as it is, then parsed as an
                // integer for the rank; int.Parse throws if the string is not a valid integer.
                string bestGetTime = ClearTimeManage.GetInstance().GetTime((StageID)stage - 2);
                bestTime.SetTime(bestGetTime);
                int num = int.Parse(bestGetTime);
                // Lower is better and each limit is inclusive. With best 3000, gold 2500 and
                // silver 3500, the rank cell is StartX 128; anything slower than bronze gets 384.
                if (num <= int.Parse(gt)) rank.StartX = 0;
                else if (num <= int.Parse(st)) rank.StartX = 128;
                else if (num <= int.Parse(bt)) rank.StartX = 256;
                else rank.StartX = 384;
            }
            else stageBack.Alpha = 255;
        }
        #region 描画
        // 2D描画
        public void Draw2D()
        {
            // Draw order sets layering: scroll first, then prompts, then the background preview
            // under its frame, then arrows and digits, and the per-index panel last.
            frame.Draw();
            frameWord.Draw();
            // The X replay prompt uses the same clear-state test as the X button branch in Update.
            if (stage >= 2)
            {
                // リプレイ有り AND プレイ済み なら表示
                if (ClearState.GetInstance().GetClearState((StageID)stage - 2) != 4)
                {
                    xButton.Draw();
                    replay.Draw();
                }
            }
            sButton.Draw();
            end.Draw();

            // stageBack is drawn before stageFrame so the frame border covers its edges.
            stageBack.Draw();
            stageFrame.Draw();
            
            leftArrow.Draw();
            rightArrow.Draw();
            // Each vertical arrow is hidden at the end of the background range it would move past.
            if (backNumber > BackID.Jounai) upArrow.Draw();
            if (backNumber < BackID.Chikurin) downArrow.Draw();

            // The stage number is drawn on every index, including the tutorial and technique
            // entries.
            for (int i = 0; i < number.Length; i++) number[i].Draw();

            // The tutorial entry shows a label, the RankTotal summary and the A prompt, with no
            // medal times.
            if (stage == 0)
            {
                // 工房
                if (Game1.GetObject.IsJapan)
                {
                    // The label sprite is created again on every frame; its cell and X position
                    // depend on the language.
                    MyTexture2D word = new MyTexture2D(TextureName.Word, 608, 640, 256, 128);
                    word.PosX = 880;
                    word.PosY = 340;
                    word.Draw();
                }
                else
                {
                    MyTexture2D word = new MyTexture2D(TextureName.Word, 448, 640, 320, 128);
                    word.PosX = 870;
                    word.PosY = 340;
                    word.Draw();
                }

                rankTotal.Draw2D();

                aButton.Draw();
                enter.Draw();
            }
            else if (stage == 1)
            {
                // 技術
                if (Game1.GetObject.IsJapan)
                {
                    MyTexture2D word = new MyTexture2D(TextureName.Word, 736, 512, 256, 128);
                    word.PosX = 880;
                    word.PosY = 340;
                    word.Draw();
                }
                else
                {
                    MyTexture2D word = new MyTexture2D(TextureName.Word, 0, 320, 384, 128);
                    word.PosX = 870;
                    word.PosY = 340;
                    word.Draw();
                }

                // Fixed TitleName sprites at y 450 form the technique button legend; the digit
                // below is chosen from tecStage.
                MyTexture2D x = new MyTexture2D(TextureName.TitleName, 256, 288, 128, 64);
                x.PosX = 725;
                x.PosY = 450;
                x.Draw();

                MyTexture2D bv = new MyTexture2D(TextureName.TitleName, 416, 288, 128, 64);
                bv.PosX = 875;
                bv.PosY = 450;
                bv.Draw();
                MyTexture2D bh = new MyTexture2D(TextureName.TitleName, 416, 352, 128, 64);
                bh.PosX = 1025;
                bh.PosY = 450;
                bh.Draw();

                MyTexture2D a = new MyTexture2D(TextureName.TitleName, 352, 352, 64, 64);
                a.PosX = 843;
                a.PosY = 520;
                a.Draw();

                // The digit cell is tecStage * 64, so tecStage 3 reads the cell at StartX 192 on
                // the same row the English stage number uses.
                MyTexture2D num = new MyTexture2D(TextureName.Word, tecStage * 64, 832, 64, 64);
                num.PosX = 907;
                num.PosY = 520;
                num.Draw();
            }
            else if (Guide.IsTrialMode)
            {
                // In trial mode indexes above 11 get no record panel; Draw2DAfter covers the
                // preview instead.
                if (stage <= 11)
                {
                    for (int i = 0; i < targetTime.Length; i++) targetTime[i].Draw2D();
                    gold.Draw();
                    silver.Draw();
                    bronze.Draw();
                    targetRecordWord.Draw();
                    bestRecordWord.Draw();
                    bestTime.Draw2D();
                    rank.Draw();
                    rankWord.Draw();

                    bButton.Draw();
                    example.Draw();

                    // The A prompt is shown only when the stage is unlocked, though A with LS+RS
                    // held can still start a locked one outside trial mode.
                    if (IsPlayOk)
                    {
                        aButton.Draw();
                        enter.Draw();
                    }
                }
            }
            else
            {
                // The full version shows the record panel for every real stage; it matches the
                // trial panel above.
                for (int i = 0; i < targetTime.Length; i++) targetTime[i].Draw2D();
                gold.Draw();
                silver.Draw();
                bronze.Draw();
                targetRecordWord.Draw();
                bestRecordWord.Draw();
                bestTime.Draw2D();
                rank.Draw();
                rankWord.Draw();

                bButton.Draw();
                example.Draw();

                if (IsPlayOk)
                {
                    aButton.Draw();
                    enter.Draw();
                }
            }
        }
        // 2D描画(手前)
        public void Draw2DAfter()
        {
            // Overlay pass drawn after Draw2D: credits replace the lock message while Back is
            // held, and the exit box is drawn last on top of everything.
            if (IsDrawCredit)
            {
                // The credits take the scroll's position and scale so they line up with it
                // exactly.
                MyTexture2D credit = new MyTexture2D(TextureName.Credit, 0, 0, 1280, 720);
                credit.Position = frame.Position;
                credit.Scale = frame.Scale;
                credit.Draw();
            }
            else if (!IsPlayOk)
            {
                // IsPlayOk is refreshed only when the selection moves, so this lock message
                // follows the last CheckIsPlayOk result.
                if (Guide.IsTrialMode)
                {
                    if (stage > 11)
                    {
                        // A translucent marker scaled 2.6 times over the preview position (400,
                        // 340) marks stages beyond the trial range.
                        MyTexture2D nct = new MyTexture2D(TextureName.TitleName, 160, 384, 128, 128);
                        nct.PosX = 400;
                        nct.PosY = 340;
                        nct.Alpha = 100;
                        nct.SclX = 2.6f;
                        nct.SclY = 2.6f;
                        nct.Draw();

                        if (Game1.GetObject.IsJapan)
                        {
                            MyTexture2D ntg = new MyTexture2D(TextureName.Object, 288, 256, 448, 64);
                            ntg.PosX = 880;
                            ntg.PosY = 360;
                            ntg.Draw();
                        }
                        else
                        {
                            MyTexture2D ntg = new MyTexture2D(TextureName.Object, 288, 256, 400, 64);
                            ntg.PosX = 880;
                            ntg.PosY = 360;
                            ntg.Draw();
                        }
                    }
                    // The lock message is drawn in both trial cases, using the count last set by
                    // CheckIsPlayOk.
                    playCheckInfo.Draw2D();
                }
                else
                {
                    playCheckInfo.Draw2D();
                }
            }

            // Drawn after the credits and the lock message so the exit box is always on top.
            if (IsEnd)
            {
                frame2.Draw();
                aButton2.Draw();
                end2.Draw();
            }
        }
        #endregion
        #region 情報取得
        // 背景の切り替え
        public BackID BackNumber { get { return backNumber; } }
        // 技術ステージ
        public byte TechniqueLevel { get { return tecLevel; } }
        /// <summary>
        /// Read by the caller after Update returns 1 to choose which technique stage to load;
        /// TechniqueLevel gives the level.
        /// </summary>
        public byte TechniqueStage { get { return tecStage; } }
        // チュートリアル
        public bool IsTutorial
        {
            // Seven boolean properties share the one flags byte, each on its own bit from 0x1 to
            // 0x40, so setting one never changes the others.
            get { return Flag.GetFlag(flag, (byte)0x1); }
            private set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x1);
                else Flag.FlagOff(ref flag, (byte)0x1);
            }
        }
        // 技術
        public bool IsTechnique
        {
            get { return Flag.GetFlag(flag, (byte)0x2); }
            private set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x2);
                else Flag.FlagOff(ref flag, (byte)0x2);
            }
        }
        // アイコン
        private bool IsFirstIn
        {
            // Set in the constructor and cleared on the first Update call, so the start-up work
            // there happens only once.
            get { return Flag.GetFlag(flag, (byte)0x4); }
            set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x4);
                else Flag.FlagOff(ref flag, (byte)0x4);
            }
        }
        // 終了確認
        private bool IsEnd
        {
            // While this is set, Update reads only the exit box's buttons and Draw2DAfter draws
            // the box.
            get { return Flag.GetFlag(flag, (byte)0x8); }
            set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x8);
                else Flag.FlagOff(ref flag, (byte)0x8);
            }
        }
        // プレイしていいか
        private bool IsPlayOk
        {
            // Starts true and is updated by CheckIsPlayOk after each move; it gates A, X and B for
            // real stages unless LS and RS are held.
            get { return Flag.GetFlag(flag, (byte)0x10); }
            set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x10);
                else Flag.FlagOff(ref flag, (byte)0x10);
            }
        }
        // 見本か
        public bool IsExample
        {
            // Set only by the B path for real stages and cleared by every other path that starts
            // play.
            get { return Flag.GetFlag(flag, (byte)0x20); }
            private set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x20);
                else Flag.FlagOff(ref flag, (byte)0x20);
            }
        }
        // クレジット描画するか
        public bool IsDrawCredit
        {
            // True only on frames where Back is held, because Update clears it on every other
            // frame it processes.
            get { return Flag.GetFlag(flag, (byte)0x40); }
            private set
            {
                if (value) Flag.FlagOn(ref flag, (byte)0x40);
                else Flag.FlagOff(ref flag, (byte)0x40);
            }
        }
        #endregion
    }
}
