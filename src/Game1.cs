/*
 * Runs the game on MonoGame's loop. The constructor publishes the instance through GetObject and
 * sizes the back buffer. LoadContent builds the texture, model and effect managers and the Basic
 * and GameMain singletons, then hands stage setup and saving to the thread pool. Update passes
 * each frame to GameMain, and Draw renders a 2D pass, a 3D pass through Basic and a second 2D
 * pass. Other classes reach the shared Random, SpriteBatch, GameTime and language flag through
 * GetObject.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// <summary>
    /// ゲーム本体
    /// </summary>
    class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        // ステージ作成とセーブを別スレッドで回す
        ThreadsPool threadsPool;

        public Game1()
        {
            // Set before anything else, so code reached from later steps finds the instance, such
            // as Tako reading Game1.GetObject.Random.
            GetObject = this;
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = WindowSize.Width;
            graphics.PreferredBackBufferHeight = WindowSize.Height;
            Content.RootDirectory = "Content";

            Random = new Random();
            // True only when the UI language code is exactly "ja"; every other culture gives
            // false.
            IsJapan = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja";
            // Keeps GameTime non-null until the first Update replaces it.
            GameTime = new GameTime();
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);

            TextureManage.GetInstance().LoadTexture(Content);
            TextureManage.GetInstance().LoadBeginGame(Content);
            ModelManage.GetInstance().LoadModel(Content);
            ModelManage.GetInstance().LoadBeginGame(Content);
            EffectManage.GetInstance().LoadEffect(Content);
            Basic.GetInstance();
            GameMain.GetInstance();

            threadsPool = new ThreadsPool();
            threadsPool.Start(Stage.GetInstance().SetStage);
            threadsPool.Start(GameMain.GetInstance().Save);
        }

        protected override void Update(GameTime gameTime)
        {
            // Stored before base.Update, so anything reading Game1.GetObject.GameTime during this
            // frame sees the current time.
            GameTime = gameTime;
            base.Update(gameTime);
            GameMain.GetInstance().Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            GameMain.GetInstance().Draw2DBefore();
            SpriteBatch.End();
            // SpriteBatch.End leaves its own depth, blend and sampler settings on the device, so
            // they are put back before the 3D pass and again at the end of the frame.
            Reset3DState();

            // The order matters: the draw list is cleared before GameMain's Draw3D runs, and it is
            // sorted only after that, then drawn.
            Basic.GetInstance().ResetDrawObjectData();
            GameMain.GetInstance().Draw3D();
            Basic.GetInstance().SortObject();
            Basic.GetInstance().Draw();

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            GameMain.GetInstance().Draw2DAfter();
            SpriteBatch.End();
            Reset3DState();

            base.Draw(gameTime);
        }

        /// <summary>
        /// SpriteBatchが変えた描画設定を3D用に戻す
        /// </summary>
        void Reset3DState()
        {
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }

        /// <summary>
        /// 1秒間のUpdate回数を変える(1回の進み幅は変えない)
        /// </summary>
        public void ChangeGameSpeed(GameSpeed _speed)
        {
            switch (_speed)
            {
                case GameSpeed.Slow:
                    // TicksPerSecond / 30 is 333333 ticks, about 33.3 ms per Update; 120 gives
                    // 83333 ticks and the default 60 gives 166666.
                    TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 30);
                    break;
                case GameSpeed.Fast:
                    TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 120);
                    break;
                default:
                    TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
                    break;
            }
        }

        public static Game1 GetObject { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }
        public Random Random { get; private set; }
        public bool IsJapan { get; private set; }
        public GameTime GameTime { get; private set; }
        public Game GetGame { get { return this; } }
    }
}
