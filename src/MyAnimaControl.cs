/*
 * Plays skeletal animation on one model through a ModelAnimator, switching between animation
 * controllers with an optional cross-fade. At the end of a clip it either holds the last frame or
 * loops, and it can fire a callback when a non-looping clip finishes. Initialize builds the
 * animator for a model, and ChangeAnimation, GetAnimationController, Draw and World all use that
 * animator, so Initialize must come first. ChangeAnimation installs a controller and resets the
 * clock, play range and callback, so SetAnimationUseTime and SetEndAnimaFunc have to be called
 * after it. SetElapsedTime then advances time each frame before Draw renders the pose.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    public class MyAnimaControl
    {
        /// <summary>アニメーション終了時の処理</summary>
        public EndAnima endFunc;

        /// <summary>アニメーション管理クラス</summary>
        Xclna.Xna.Animation.ModelAnimator animator;

        /// <summary>現在のアニメーションコントローラー</summary>
        Xclna.Xna.Animation.AnimationController currentAnima;

        /// <summary>アニメーション遷移にかかる時間</summary>
        long changeTime;

        /// <summary>現在の再生時間</summary>
        long currentTime;

        /// <summary>アニメーションブレンドを行うか</summary>
        bool blendFlag;

        /// <summary>アニメーションの終了時間</summary>
        long endTime;

        /// <summary>現在の時間タイマー</summary>
        long nowAnimeStartTime;

        /// <summary>
        /// アニメーション終了時処理を行うデリゲート
        /// </summary>
        /// <param name="_anima">呼び出し元のアニメーション</param>
        public delegate void EndAnima(MyAnimaControl _anima);

        public MyAnimaControl()
        {
            animator = null;
            currentAnima = null;

            changeTime = 0;
            currentTime = 0;
            blendFlag = true;
            endTime = 0;
            endFunc = null;
        }
        /// <summary>
        /// アニメーション経過時間を設定
        /// </summary>
        /// <param name="_time">設定する経過時間</param>
        public void SetElapsedTime(long _time)
        {
            // 再生時間を足す
            currentTime += (long)((float)_time * currentAnima.SpeedFactor);

            // アニメーションの最後まで再生したら
            if (currentTime >= endTime)
            {
                // ループアニメーションではない場合
                if (currentAnima.IsLooping == false)
                {
                    // endFunc runs every frame that a non-looping clip stays at its end, not just
                    // once, unless the callback changes the animation. The clip is held at its end
                    // first, so a clip the callback changes to keeps its own start time.
                    currentTime = endTime;
                    if (endFunc != null)
                    {
                        endFunc(this);
                    }
                }
                else
                {
                    // A looping clip jumps back to the start set by SetAnimationUseTime, which is
                    // 0 after ChangeAnimation, and drops any time that overshot the end.
                    currentTime = nowAnimeStartTime;
                }
            }

            // 現在の再生時間を設定
            currentAnima.ElapsedTime = currentTime;

            // ブレンドするとき
            if (blendFlag)
            {
                // The fade is measured on the clip's own clock, so it finishes once currentTime
                // reaches changeTime. A start set by SetAnimationUseTime at or past changeTime
                // ends it on the next update.
                if (currentTime < changeTime)
                {
                    // Falls linearly from 1 to 0 across changeTime: with changeTime 200 and
                    // currentTime 50, every bone gets 0.75. With changeTime 0 this branch is
                    // skipped for any non-negative time, so the fade ends on the first update.
                    float blendRate = 1.0f - (float)currentTime / (float)changeTime;
                    foreach (Xclna.Xna.Animation.BonePose bp in animator.BonePoses)
                    {
                        bp.BlendFactor = blendRate;
                    }
                }
                // ブレンドが終わった
                else
                {
                    foreach (Xclna.Xna.Animation.BonePose bp in animator.BonePoses)
                    {
                        bp.BlendFactor = 0;
                    }
                    // Cleared so that later frames skip the bone loops until the next
                    // ChangeAnimation sets it again.
                    blendFlag = false;
                }
            }
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_game">Gameクラス</param>
        /// <param name="_model">アニメーションをするモデル</param>
        public void Initialize(Game _game, Model _model)
        {
            // Releases any animator and controller left from a previous Initialize or
            // ChangeAnimation before replacing them.
            Dispose();

            animator = new Xclna.Xna.Animation.ModelAnimator(_game, _model);

            // 描画しない
            animator.Visible = false;
        }
        /// <summary>
        /// 開放処理
        /// </summary>
        public void Dispose()
        {
            // アニメーション管理クラスを開放
            if (animator != null)
            {
                animator.Dispose();
            }

            // 現在のアニメーションの開放処理
            if (currentAnima != null)
            {
                currentAnima.Dispose();
            }
        }
        /// <summary>
        /// アニメーションを変える(時間指定無)
        /// </summary>
        /// <param name="_nextAnima">変える先のアニメーションのコントローラー</param>
        public void ChangeAnimation(Xclna.Xna.Animation.AnimationController _nextAnima)
        {
            // A change time of 0 lets the new clip take over without fading.
            ChangeAnimation(_nextAnima, 0);
        }
        /// <summary>
        /// アニメーションを変える
        /// </summary>
        /// <param name="_nextAnima">変える先のアニメーションのコントローラー</param>
        /// <param name="_changeTime">変える時にかかる時間</param>
        public void ChangeAnimation(Xclna.Xna.Animation.AnimationController _nextAnima, long _changeTime)
        {
            // Annimationの更新をするようにする
            _nextAnima.Enabled = true;

            changeTime = _changeTime;
            // The clock and the loop start restart for the new clip, and the end time is reset
            // below, which discards any range set earlier by SetAnimationUseTime.
            currentTime = 0;
            nowAnimeStartTime = 0;

            // 各ボーン
            foreach (Xclna.Xna.Animation.BonePose bp in animator.BonePoses)
            {
                // 現在の次のアニメーションコントローラーを次のアニメーションコントローラーに変える
                bp.CurrentBlendController = bp.CurrentController;
                // Each bone keeps its previous controller as the blend source and starts with
                // BlendFactor 1. SetElapsedTime then lowers that factor to 0 over changeTime.
                bp.CurrentController = _nextAnima;
                bp.BlendFactor = 1;
            }

            currentAnima = _nextAnima;
            blendFlag = true;

            // 初期化
            endFunc = null;
            // The callback was just cleared, so SetEndAnimaFunc has to be called after every
            // change. The animator stays hidden and is rendered only through this class's Draw,
            // which calls animator.Draw directly.
            Animator.Visible = false;

            // 終了時間はアニメーションの全体長さ
            endTime = currentAnima.Duration;
        }
        /// <summary>
        /// 現在のアニメーションの再生する位置を変える(早送りや巻戻し)
        /// </summary>
        /// <param name="_start">開始走行時間</param>
        /// <param name="_end">終了時間</param>
        public void SetAnimationUseTime(long _start, long _end)
        {
            // Seeks within the current clip. Playback starts at _start, loops back to it, and ends
            // or loops at _end instead of at the clip's Duration.
            currentTime = _start;
            nowAnimeStartTime = _start;
            endTime = _end;
        }
        /// <summary>
        /// アニメーション終了時の処理を登録
        /// </summary>
        /// <param name="_end">終了時処理を行うデリゲート</param>
        public void SetEndAnimaFunc(EndAnima _end)
        {
            endFunc = _end;
        }
        /// <summary>
        /// アニメーション経過時間を設定
        /// </summary>
        /// <param name="_gameTime">Gameクラス</param>
        public void SetElapsedTime(GameTime _gameTime)
        {
            // Passes the frame's whole milliseconds, truncated so that 16.67 becomes 16. The other
            // overload scales this by the controller's SpeedFactor before adding it, so at
            // SpeedFactor 0.5 a 16 ms frame advances the clip by 8.
            this.SetElapsedTime((long)_gameTime.ElapsedGameTime.TotalMilliseconds);
        }
        /// <summary>
        /// アニメーションのコントローラーを取得
        /// </summary>
        /// <param name="_game">Gameクラス</param>
        /// <param name="_name">アニメーションの名前がキーのコレクション</param>
        /// <returns>アニメーションのコントローラー</returns>
        public Xclna.Xna.Animation.AnimationController GetAnimationController(Game _game, string _name)
        {
            // Builds a new controller on every call, wrapping the animation stored under that
            // name. Callers hand it to ChangeAnimation.
            return new Xclna.Xna.Animation.AnimationController(_game, animator.Animations[_name]);
        }
        /// <summary>
        /// アニメーションのコントローラーを取得
        /// </summary>
        /// <param name="_game">Ggameクラス</param>
        /// <param name="_index">アニメーション名が所属するリストのインデックス</param>
        /// <returns>アニメーションのコントローラー</returns>
        public Xclna.Xna.Animation.AnimationController GetAnimationController(Game _game, int _index)
        {
            // Same as the name overload, but looks the animation up by its position in the
            // animator's collection.
            return new Xclna.Xna.Animation.AnimationController(_game, animator.Animations[_index]);
        }
        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="_gameTime">GameTimeクラス</param>
        public void Draw(GameTime _gameTime)
        {
            // Renders the animator's current pose as set by the latest SetElapsedTime.
            animator.Draw(_gameTime);
        }

        /// <summary>現在のアニメーションコントローラー</summary>
        public Xclna.Xna.Animation.AnimationController CurrentAnima
        {
            get { return currentAnima; }
        }

        /// <summary>アニメーション管理クラス</summary>
        public Xclna.Xna.Animation.ModelAnimator Animator
        {
            get { return animator; }
        }

        /// <summary>ボーンに対するワールド変換を設定</summary>
        public Matrix World
        {
            // Forwards to the animator, so it can only be used after Initialize.
            set { Animator.World = value; }
        }

        /// <summary>アニメーションの終了時間</summary>
        public long EndTime
        {
            // Moves only the end point, unlike SetAnimationUseTime, which also moves the start and
            // the current time.
            set { endTime = value; }
        }
    }
}
