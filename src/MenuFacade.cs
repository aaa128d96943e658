/*
 * Runs the game's menu and screen-transition flow as a single state machine held in one shared
 * instance. Each Update call advances the current MenuState by one step. A LeafIn state plays the
 * leaf covering animation; once it finishes, the state does its resets, stage setup and music
 * changes while the screen is hidden, calls ResetOut, and moves to a LeafOut state whose
 * uncovering leads to the next screen. Draw2D reads the same state to draw the screen being left
 * or entered, with the leaf on top. Code elsewhere can switch states through SetState, and Update
 * returns 0 except at a few hand-off points reported to the caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// <summary>
    /// Singleton with a private constructor, so GetInstance is the only way to reach it. Every
    /// screen object it holds is itself fetched through that screen's own GetInstance.
    /// </summary>
    class MenuFacade
    {
        /// <summary>
        /// Shared by Update and Draw2D, so a change made by Update or SetState decides what Draw2D
        /// draws on its next call.
        /// </summary>
        private MenuState state;   //メニューの種類

        private Title title;  //タイトル
        private StageSelect stageSelect;  //セレクト
        private Leaf leaf;  //リーフ
        private Tutorial tutorial;  //チュートリアルインスタンス
        private CountDown countDown;  //カウントダウン
        private Clear clear;  //クリア画面
        private Pause pause;  //ポーズ
        private GameOver gameOver;  //ゲームオーバー

        private static MenuFacade menuFacade;   //自分自身のインスタンス

        //インスタンス取得
        public static MenuFacade GetInstance()
        {
            // Creates the object on the first call only; later calls return the same one, so the
            // state machine keeps its place between frames.
            if (menuFacade == null)
                menuFacade = new MenuFacade();
            return menuFacade;
        }

        //コンストラクタ
        private MenuFacade()
        {
            // Gathers the shared screen objects and starts in LeafInAnimeTitle with the leaf reset
            // for its in animation, so the first frames cover the screen before the title is
            // uncovered.
            title = Title.GetInstance();
            stageSelect = StageSelect.GetInstance();
            leaf = Leaf.GetInstance();
            leaf.ResetIn();
            this.state = MenuState.LeafInAnimeTitle;

            countDown = CountDown.GetInstance();
            clear = Clear.GetInstance();
            pause = Pause.GetInstance();
            tutorial = Tutorial.GetInstance();
            gameOver = GameOver.GetInstance();
        }

        //アップデート
        public int Update(MyGamePad _pad)
        {
            // Each call runs one step of the current state. Most states wait for an animation or a
            // screen's Update to report done before changing state. The method returns 0 unless a
            // case below returns early.
            switch (this.state)
            {
                // Startup: once the leaf has fully come in, it is reset for the out animation,
                // which then reveals the title.
                case MenuState.LeafInAnimeTitle:
                    if (this.leaf.UpdateIn())
                    {
                        leaf.ResetOut();
                        this.state = MenuState.LeafOutAnimeTitle;
                    }
                    break;
                case MenuState.LeafOutAnimeTitle:
                    if (this.leaf.UpdateOut())
                    {
                        this.state = MenuState.Title;
                    }
                    break;
                case MenuState.LeafOutAnimeTitleToSelect:
                    if (this.leaf.UpdateOut())
                    {
                        this.state = MenuState.Title;
                    }
                    break;
                // Entering a stage from the select screen. Every frame of the leaf in animation
                // lowers the BGM volume by 0.02. Once the screen is covered, the stage, player and
                // clock are rebuilt out of sight.
                case MenuState.LeafInAnimeGame:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        leaf.ResetOut();
                        Sound.GetObject().StopBGM();
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        // The background follows the area picked on the select screen, and the
                        // same BackNumber picks the BGM further down.
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        Stage.GetInstance().ResetAsobi();
                        Stage.GetInstance().Retry();

                        string goldTargetTime = "95999";
                        string silverTargetTime = "95999";
                        string bronzeTargetTime = "95999";

                        // Loads the three rank limits for the current stage, in the packed digit
                        // form that StageTime.GetTime produces. StageTime compares the running
                        // time against them to colour its rank icon.
                        TargetTimeManage.GetTargetTime(Stage.GetInstance().NowStageID, out goldTargetTime, out silverTargetTime, out bronzeTargetTime);

                        StageTime st = StageTime.GetInstance();
                        st.SetGoldTargetTime(goldTargetTime);
                        st.SetSilverTargetTime(silverTargetTime);
                        st.SetBronzeTargetTime(bronzeTargetTime);

                        // Volume goes back to 1 after the fade so the next track starts at full
                        // level.
                        Sound.GetObject().SetVolume(1);

                        // Spins here until Stage reports IsCreate false, so the music choice and
                        // the hand-off below happen only once stage creation reports done.
                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }

                        // Picks one of four tracks from the selected background, and only when no
                        // BGM is playing.
                        if(Sound.GetObject().IsPlayBGM == false)
                            switch (stageSelect.BackNumber)
                            {
                                case BackID.Jounai:
                                    Sound.GetObject().PlayBGM(BgmID.BGM01);
                                    break;
                                case BackID.Shiro:
                                    Sound.GetObject().PlayBGM(BgmID.BGM02);
                                    break;
                                case BackID.Kouyou:
                                    Sound.GetObject().PlayBGM(BgmID.BGM03);
                                    break;
                                case BackID.Chikurin:
                                    Sound.GetObject().PlayBGM(BgmID.BGM04);
                                    break;
                            }

                        GameMain.GetInstance().IsNext = true;
                        this.state = MenuState.LeafOutAnimeGame;
                    }
                    break;
                case MenuState.LeafOutAnimeGame:

                    // On the call where the leaf finishes going out, this switches to the
                    // countdown, turns asobi on for the stage and returns 1 to the caller. The
                    // retry route also ends here.
                    if (this.leaf.UpdateOut())
                    {
                        this.state = MenuState.CountDown;
                        Stage.GetInstance().IsInAsobi = true;
                        return 1;
                    }
                    break;
                // Title to select: fades the BGM while the leaf comes in. While covered, it loads
                // the select screen's time and rank totals and switches to BGM06.
                case MenuState.LeafInAnimeSelect:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        this.stageSelect.SetTime();
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM06);
                        this.stageSelect.SetRankTotal();
                        this.state = MenuState.LeafOutAnimeSelect;
                    }
                    break;
                // Ending shared by the title route and by the pause, miss and tutorial routes back
                // to selection. ResetGameSpeed runs as the leaf finishes going out.
                case MenuState.LeafOutAnimeSelect:
                    if (this.leaf.UpdateOut())
                    {
                        GameMain.GetInstance().ResetGameSpeed();
                        this.state = MenuState.StageSelect;
                    }
                    break;
                case MenuState.Title:
                    // Title.Update returning 1 starts the leaf for the title-to-select route; any
                    // other value keeps the title.
                    if (this.title.Update() == 1)
                    {
                        leaf.ResetIn();
                        this.state = MenuState.LeafInAnimeSelect;
                    }
                    break;
                case MenuState.StageSelect:
                    // A result of 1 from the select screen takes the tutorial route when
                    // IsTutorial is set, resetting the tutorial first, and the normal stage route
                    // otherwise. Both routes begin from a fresh leaf in animation.
                    if (this.stageSelect.Update(_pad) == 1)
                    {
                        this.leaf.ResetIn();
                        if (stageSelect.IsTutorial)
                        {
                            this.state = MenuState.LeafInAnimeTutorialStart;
                            tutorial.Reset();
                        }
                        else
                        {
                            this.state = MenuState.LeafInAnimeGame;
                        }
                    }
                    break;
                case MenuState.Clear:
                    // Clear.Update returning 1 leaves the result screen for the select screen.
                    if (this.clear.Update(_pad) == 1)
                    {
                        this.leaf.ResetIn();
                        this.state = MenuState.LeafInAnimeClearToSelect;
                    }
                    break;
                // Stage finished: while the screen is covered, the clock is read once, checked for
                // a new record, shown on the clear screen and ranked.
                case MenuState.LeafInAnimeClear:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        Stage.GetInstance().IsInAsobi = false;
                        // GetTime packs the clock into digits, so 1:23.45 reads as "12345". The
                        // int.Parse call below turns that into 12345 for the rank comparisons.
                        string time = StageTime.GetInstance().GetTime();
                        ClearTimeManage.GetInstance().CheckNewRecord(Stage.GetInstance().NowStageID, time);

                        string goldTargetTime = "95999";
                        string silverTargetTime = "95999";
                        string bronzeTargetTime = "95999";

                        TargetTimeManage.GetTargetTime(Stage.GetInstance().NowStageID, out goldTargetTime, out silverTargetTime, out bronzeTargetTime);

                        this.clear.SetTime(time);

                        int clearTime = int.Parse(time);
                        // BGM05 starts after the stop and the volume reset, so the clear screen
                        // plays it at full level.
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM05);
                        // Ranks by the first limit the time does not exceed, checked in the order
                        // gold, silver, bronze. For example, with limits 11000, 13000 and 15000, a
                        // time of 12345 fails gold and gets Silver; a time past bronze gets
                        // NoRank. The ClearState value for the rank, 0 to 3, is stored only when
                        // GameMain reports a new record.
                        if (clearTime <= int.Parse(goldTargetTime))
                        {
                            this.clear.Reset(ClearRank.Gold);
                            if (GameMain.GetInstance().IsNewRecord)
                                ClearState.GetInstance().SetClearState(Stage.GetInstance().NowStageID, 0);
                        }
                        else if (clearTime <= int.Parse(silverTargetTime))
                        {
                            this.clear.Reset(ClearRank.Silver);
                            if (GameMain.GetInstance().IsNewRecord)
                                ClearState.GetInstance().SetClearState(Stage.GetInstance().NowStageID, 1);
                        }
                        else if (clearTime <= int.Parse(bronzeTargetTime))
                        {
                            this.clear.Reset(ClearRank.Bronze);
                            if (GameMain.GetInstance().IsNewRecord)
                                ClearState.GetInstance().SetClearState(Stage.GetInstance().NowStageID, 2);
                        }
                        else
                        {
                            this.clear.Reset(ClearRank.NoRank);
                            if (GameMain.GetInstance().IsNewRecord)
                                ClearState.GetInstance().SetClearState(Stage.GetInstance().NowStageID, 3);
                        }

                        // With the result recorded, the presence score is updated and GameMain is
                        // flagged to save.
                        GamerPresenceSet.SetScore();

                        GameMain.GetInstance().IsSave = true;

                        this.state = MenuState.LeafOutAnimeClear;
                    }
                    break;
                case MenuState.LeafOutAnimeClear:
                    if (this.leaf.UpdateOut())
                    {
                        this.state = MenuState.Clear;
                    }
                    // Clear.Update keeps running every frame of this state, so the result screen
                    // moves while being uncovered. Its return value is ignored until the state is
                    // Clear.
                    clear.Update(_pad);
                    break;
                // Clear to select: GameState goes back to Title, asobi and the select screen are
                // reset, and BGM06 starts before the wait for stage creation. SetRankTotal runs
                // only after that wait.
                case MenuState.LeafInAnimeClearToSelect:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        Stage.GetInstance().ResetAsobi();
                        stageSelect.Reset();
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM06);
                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }
                        this.stageSelect.SetRankTotal();
                        this.state = MenuState.LeafOutAnimeClearToSelect;
                    }

                    // The clear screen keeps updating under the leaf as it comes in.
                    clear.Update(_pad);
                    break;
                case MenuState.LeafOutAnimeClearToSelect:
                    // Same ending as LeafOutAnimeSelect: it restores game speed and returns to
                    // stage selection.
                    if (this.leaf.UpdateOut())
                    {
                        GameMain.GetInstance().ResetGameSpeed();
                        this.state = MenuState.StageSelect;
                    }
                    break;
                case MenuState.Miss:
                    // GameOver.Update returning 1 starts the route back to stage selection.
                    if (this.gameOver.Update(_pad) == 1)
                    {
                        this.leaf.ResetIn();
                        this.state = MenuState.LeafInAnimeMissToSelect;
                    }
                    break;
                case MenuState.CountDown:
                    // Returns 2 on the call where the countdown reports 1; the state itself is not
                    // changed here.
                    if (this.countDown.Update() == 1)
                    {
                        return 2;
                    }
                    break;
                case MenuState.Pause:
                    // Pause passes its own result straight to the caller, and the state stays
                    // Pause until something calls SetState.
                    return this.pause.Update(_pad);
                // Quitting a stage: there is no volume fade and no BGM change here. After the wait
                // it joins LeafOutAnimeSelect.
                case MenuState.LeafInAnimeGameToSelect:
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        this.stageSelect.Reset();

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }

                        this.state = MenuState.LeafOutAnimeSelect;
                    }
                    break;
                // Retry: rebuilds the same stage with its ghost and input record reset, without
                // fading the music. Target times are not reloaded; StageTime keeps the ones set
                // when the stage was entered, because its Reset leaves them alone.
                case MenuState.LeafInAnimeRetry:
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        Stage.GetInstance().Retry();
                        Ghost.GetInstance().Retry();
                        InputRecord.GetInstance().Retry();

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }
                        // RetryAsobi and one Stage.Update run only after the stage reports it is
                        // created. The route then joins LeafOutAnimeGame, which returns 1 again.
                        Stage.GetInstance().RetryAsobi();
                        Stage.GetInstance().Update();
                        GameMain.GetInstance().IsNext = true;
                        this.state = MenuState.LeafOutAnimeGame;
                    }
                    break;
                // Entered through SetState, which StageTime does when its clock passes 9 minutes.
                // It fades the BGM, then turns asobi off and switches to BGM08 for the game over
                // screen.
                case MenuState.LeafInAnimeMiss:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        Stage.GetInstance().IsInAsobi = false;
                        this.leaf.ResetOut();
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM08);
                        this.state = MenuState.LeafOutAnimeMiss;
                    }
                    break;
                case MenuState.LeafOutAnimeMiss:
                    // Once uncovered, the game over screen takes input in the Miss state.
                    if (this.leaf.UpdateOut())
                    {
                        this.state = MenuState.Miss;
                    }
                    break;
                // Miss to select: resets the player, clock, background and select screen, starts
                // BGM06 and recomputes rank totals after the wait, then moves to
                // LeafOutAnimeSelect.
                case MenuState.LeafInAnimeMissToSelect:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        Stage.GetInstance().ResetAsobi();
                        this.stageSelect.Reset();
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM06);

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }

                        this.stageSelect.SetRankTotal();
                        this.state = MenuState.LeafOutAnimeSelect;
                    }
                    break;

                case MenuState.Tutorial:
                    // The value from Tutorial.Update picks the branch below; any value other than
                    // 1, 2 or 3 keeps the tutorial running unchanged.
                    int n = tutorial.Update(_pad);

                    //次のチュートリアル表示
                    if (n == 1)
                    {
                        tutorial.Next();
                    }
                    //次のステージへ
                    else if (n == 2)
                    {
                        leaf.ResetIn();
                        this.state = MenuState.LeafInAnimeTutorialNext;
                    }
                    //セレクト画面に戻る１　（asobi画像を消す）
                    else if (n == 3)
                    {
                        // Code 3 primes the leaf and the game over screen and sets GameState to
                        // Miss before the route back. LeafInAnimeTutorialToSelect2 later sets
                        // GameState back to Title.
                        Leaf.GetInstance().ResetIn();
                        GameState.GetInstance().SetState(State.Miss);
                        GameOver.GetInstance().Reset();
                        this.state = MenuState.LeafInAnimeTutorialToSelect2;
                    }
                    break;
                case MenuState.LeafInAnimeTutorialNext:
                    // Next tutorial stage: the stage is created from tutorial.NowStageID before
                    // tutorial.Next is called. The route then reuses LeafOutAnimeTutorialStart,
                    // which returns 3 once uncovered.
                    if (this.leaf.UpdateIn())
                    {
                        GameState.GetInstance().SetState(State.Title);
                        Stage.GetInstance().CreateStage(tutorial.NowStageID);
                        leaf.ResetOut();
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        tutorial.Next();

                        while (Stage.GetInstance().IsCreate == true)
                        {

                        }

                        GameMain.GetInstance().IsNext = true;
                        this.state = MenuState.LeafOutAnimeTutorialStart;
                    }
                    break;
                case MenuState.LeafOutAnimeTutorialNext:
                    if (this.leaf.UpdateOut())
                    {
                        this.state = MenuState.Tutorial;
                    }
                    break;
                // Tutorial start from the select screen. It mirrors LeafInAnimeGame but skips the
                // target time setup and ends in LeafOutAnimeTutorialStart.
                case MenuState.LeafInAnimeTutorialStart:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        leaf.ResetOut();
                        Sound.GetObject().StopBGM();
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        Stage.GetInstance().Retry();
                        Sound.GetObject().SetVolume(1);

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }

                        if (Sound.GetObject().IsPlayBGM == false)
                            switch (stageSelect.BackNumber)
                            {
                                case BackID.Jounai:
                                    Sound.GetObject().PlayBGM(BgmID.BGM01);
                                    break;
                                case BackID.Shiro:
                                    Sound.GetObject().PlayBGM(BgmID.BGM02);
                                    break;
                                case BackID.Kouyou:
                                    Sound.GetObject().PlayBGM(BgmID.BGM03);
                                    break;
                                case BackID.Chikurin:
                                    Sound.GetObject().PlayBGM(BgmID.BGM04);
                                    break;
                            }
                        GameMain.GetInstance().IsNext = true;
                        this.state = MenuState.LeafOutAnimeTutorialStart;
                    }
                    break;
                case MenuState.LeafOutAnimeTutorialStart:
                    // Returns 3 on the call where the leaf finishes, with asobi on and the state
                    // set to Tutorial.
                    if (this.leaf.UpdateOut())
                    {
                        Stage.GetInstance().IsInAsobi = true;
                        this.state = MenuState.Tutorial;
                        return 3;
                    }
                    break;
                //チュートリアルリトライ　leafを一瞬表示する
                case MenuState.LeafInAnimeReTutorial:
                        // This state does not wait for UpdateIn: the whole reset runs on the first
                        // Update in it. ResetOut comes first so the following
                        // LeafOutAnimeTutorialStart plays its out animation from the start.
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        // tutorial.Reset runs before CreateStage, so the stage is built from the
                        // ID the tutorial reports after resetting.
                        tutorial.Reset();
                        Stage.GetInstance().CreateStage(tutorial.NowStageID);

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }
                        GameMain.GetInstance().IsNext = true;
                        this.state = MenuState.LeafOutAnimeTutorialStart;
                    break;
                // Back to selection from a tutorial, with asobi cleared before the wait. It ends
                // in the shared LeafOutAnimeSelect.
                case MenuState.LeafInAnimeTutorialToSelect:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        this.stageSelect.Reset();
                        Stage.GetInstance().ResetAsobi();
                        Stage.GetInstance().IsInAsobi = false;
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM06);

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }

                        this.stageSelect.SetRankTotal();
                        this.state = MenuState.LeafOutAnimeSelect;
                    }
                    break;
                // Reached from tutorial code 3. It does the same reset as
                // LeafInAnimeTutorialToSelect and also ends in LeafOutAnimeSelect.
                case MenuState.LeafInAnimeTutorialToSelect2:
                    Sound.GetObject().AddVolume(-0.02f);
                    if (this.leaf.UpdateIn())
                    {
                        this.leaf.ResetOut();
                        GameState.GetInstance().SetState(State.Title);
                        this.stageSelect.Reset();
                        Stage.GetInstance().ResetAsobi();
                        this.countDown.Reset();
                        Player.GetInstance().Reset();
                        StageTime.GetInstance().Reset();
                        Stage.GetInstance().ResetBg(stageSelect.BackNumber);
                        Sound.GetObject().StopBGM();
                        Sound.GetObject().SetVolume(1);
                        Sound.GetObject().PlayBGM(BgmID.BGM06);
                        Stage.GetInstance().IsInAsobi = false;

                        while (Stage.GetInstance().IsCreate == true)
                        {
                        }

                        this.stageSelect.SetRankTotal();
                        this.state = MenuState.LeafOutAnimeSelect;
                    }
                    break;
            }

            return 0;
        }

        //描画
        public void Draw2D()
        {
            // Draws what lies under the leaf for the current state, then the leaf on top. In a
            // LeafIn state that is the screen being left; in a LeafOut state it is mostly the
            // screen being entered. States with no case here draw nothing.
            switch (this.state)
            {
                case MenuState.LeafInAnimeTitle:
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeTitle:
                    this.title.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeGame:
                    // The select screen stays visible while the leaf covers it on the way into a
                    // stage.
                    this.stageSelect.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeGame:
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeSelect:
                    this.title.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeSelect:
                    this.stageSelect.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.Title:
                    this.title.Draw2D();
                    break;
                case MenuState.StageSelect:
                    this.stageSelect.Draw2D();
                    break;
                case MenuState.Clear:
                    this.clear.Draw2D();
                    break;
                case MenuState.LeafInAnimeClear:
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeClear:
                    this.clear.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeClearToSelect:
                    this.clear.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeClearToSelect:
                    this.stageSelect.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.Miss:
                    this.gameOver.Draw();
                    break;
                case MenuState.CountDown:
                    this.countDown.Draw2D();
                    break;
                case MenuState.Pause:
                    this.pause.Draw();
                    // During a tutorial, the tutorial overlay is drawn after the pause screen, so
                    // it layers over it.
                    if (stageSelect.IsTutorial)
                    {
                        this.tutorial.Draw2DAfter();
                    }
                    break;
                case MenuState.LeafInAnimeGameToSelect:
                    this.pause.Draw();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeRetry:
                    this.pause.Draw();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeMiss:
                    // The pause screen stays under the leaf while a miss is being covered.
                    pause.Draw();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeMiss:
                    this.gameOver.Draw();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeMissToSelect:
                    this.gameOver.Draw();
                    this.leaf.Draw2D();
                    break;
                case MenuState.Tutorial:
                    // Tutorial overlay only; other drawing in tutorial play is not done here.
                    this.tutorial.Draw2DAfter();
                    break;
                case MenuState.LeafInAnimeTutorialNext:
                    this.tutorial.Draw2DAfter();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeTutorialNext:
                    this.tutorial.Draw2DAfter();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeTutorialStart:
                    this.stageSelect.Draw2D();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafOutAnimeTutorialStart:
                    this.tutorial.Draw2DAfter();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeTutorialToSelect:
                    if (stageSelect.IsTutorial)
                    {
                        this.tutorial.Draw2DAfter();
                    }
                    pause.Draw();
                    this.leaf.Draw2D();
                    break;
                case MenuState.LeafInAnimeTutorialToSelect2:
                    if (stageSelect.IsTutorial)
                    {
                        this.tutorial.Draw2DAfter();
                    }
                    this.leaf.Draw2D();
                    break;
            }
        }

        //状態変更
        public void SetState(MenuState _s)
        {
            // Replaces the state without touching the leaf. StageTime calls Leaf.ResetIn before
            // switching to LeafInAnimeMiss.
            this.state = _s;
        }
    }
}
