/*
 * Wraps a skinned model that draws through a shared skinning effect and a set of animation
 * controllers. LoadModel, which the constructor runs, replaces each palette-effect mesh part with
 * a clone of the Skin effect. It then builds one disabled, non-looping controller per animation
 * clip and starts clip 0 looping. Update hands the current speed to the custom controller and
 * advances its animator each frame, while ChangeAnime and SetAnimeLooping act on the per-clip
 * controllers by index. Rendering pushes colors, camera matrices and the world matrix into every
 * mesh effect, then draws through the custom controller.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Xclna.Xna.Animation;

namespace Ninja360
{
    /// <summary>
    /// 
    /// 
    /// アニメーションするなモデルクラス
    /// 
    /// 
    /// </summary>
    class AnimationModel : GameObject
    {
        // モデル
        protected Model model;
        // アニメコントローラ
        protected AnimationController[] animaController;
        // 私の魔法のアニメコントローラ
        protected MyAnimaControl animeContrl;

        // アニメーションスピード
        protected long speed;
        // ブレンドする時間
        protected long animeBlendTime;

        // アニメーションの数
        protected int animationNum;
        // 現在のアニメ番号
        protected int playAnimeNum;

        // モデル番号
        private byte modelNumber;

        /// <summary>
        /// The model is stored as a byte of its ModelName value so LoadModel can fetch it again.
        /// The defaults are blend time 8330 and speed 2500000 / 15, which integer division makes
        /// 166666. These fields must be set before LoadModel runs, because LoadModel reads
        /// modelNumber and fills animationNum and animaController.
        /// </summary>
        public AnimationModel(ModelName _name)
        {
            this.modelNumber = (byte)_name;

            animaController = null;
            animeContrl = new MyAnimaControl();

            animeBlendTime = 8330;
            speed = 2500000 / 15;

            model = null;
            animationNum = 0;
            playAnimeNum = 0;

            LoadModel();
        }

        public void LoadModel()
        {
            model = ModelManage.GetObject().GetModel((ModelName)this.modelNumber);

            Effect skinEffect = EffectManage.GetObject().GetEffect(EffectName.Skin);
            BasicPaletteEffect oldEffect;
            Effect newEffect;

            foreach (ModelMesh mm in model.Meshes)
            {
                foreach (ModelMeshPart mmp in mm.MeshParts)
                {
                    // Each part gets its own clone so per-model parameters do not leak into the
                    // shared Skin effect. The texture is copied over, and the old effect is
                    // disposed once no part uses it any more.
                    if (mmp.Effect is BasicPaletteEffect)
                    {
                        oldEffect = (BasicPaletteEffect)mmp.Effect;
                        newEffect = skinEffect.Clone();
                        newEffect.Parameters["BasicTexture"].SetValue(oldEffect.Texture);
                        mmp.Effect = newEffect;
                        // Disposal waits until no part of any mesh still refers to the old effect.
                        // Parts that shared it are converted on later iterations, and only the
                        // last conversion disposes it.
                        if (!model.Meshes.Any(m => m.MeshParts.Any(p => p.Effect == oldEffect)))
                        {
                            oldEffect.Dispose();
                        }

                    }
                }
            }

            // アニメーション
            animeContrl.Initialize(Game1.GetObject.GetGame, model);

            // コントローラ数取得
            this.animationNum = animeContrl.Animator.Animations.Count;

            // 持ってきたモーションの数だけコントローラを作る
            this.animaController = new AnimationController[this.animationNum];
            // Every clip gets its own controller, left disabled and non-looping. Only clip 0 is
            // switched to and set looping below, so at least one clip is expected.
            for (int i = 0; i < this.animationNum; i++)
            {
                // モーションコントローラクラスを作る
                this.animaController[i] = new AnimationController(Game1.GetObject.GetGame, animeContrl.Animator.Animations[i]);

                // モーションコントローラの有効化を無効にする
                this.animaController[i].Enabled = false;
                // ループ設定を無効にしておく
                this.animaController[i].IsLooping = false;
            }

            // モーションをコントローラ0に変更
            animeContrl.ChangeAnimation(animaController[0]);
            // 一番始めのアニメはループする
            animaController[0].IsLooping = true;

            // 表示しない
            animeContrl.Animator.Visible = false;
        }

        public void Update()
        {
            // アニメーションのCPU負荷がデカいので使用しないアニメーションには追加しない方が良いかもしれない
            // そういう場合はアニメーションを有効化する時にアニメーションを追加すると良い

            this.animeContrl.SetElapsedTime(speed);
            // Each frame the current speed value goes to SetElapsedTime before the animator
            // update, so a subclass that changes speed changes the value passed on every following
            // frame.
            this.animeContrl.Animator.Update(Game1.GetObject.GameTime);
        }

        /// <summary>
        /// アニメの変更
        /// </summary>
        /// <param name="_animeNumber">設定したハンドル</param>
        public void ChangeAnime(int _animeNumber)
        {
            // 今のアニメと違うアニメで
            // 設定はコントローラに入れてある
            if (_animeNumber < this.animationNum && 0 <= _animeNumber && this.playAnimeNum != _animeNumber)
            {
                // The index is stored before the switch so that SetAnimeLooping(bool) targets the
                // new clip. Out-of-range or unchanged numbers do nothing, and the switch blends
                // over AnimeBlendTime.
                this.playAnimeNum = _animeNumber;
                this.animeContrl.ChangeAnimation(this.animaController[this.playAnimeNum], this.AnimeBlendTime);
            }
        }

        /// <summary>
        /// アニメの繰り返しを設定する(今使ってるアニメに)
        /// </summary>
        /// <param name="_isLoop">繰り返すか</param>
        public void SetAnimeLooping(bool _isLoop)
        {
            SetAnimeLooping(this.playAnimeNum, _isLoop);
        }

        /// <summary>
        /// アニメの繰り返しを設定する
        /// </summary>
        /// <param name="_animeNumber">何番のアニメを設定するか</param>
        /// <param name="_isLoop">繰り返すか</param>
        public void SetAnimeLooping(int _animeNumber, bool _isLoop)
        {
            // 範囲内
            if (_animeNumber < this.animationNum && 0 <= _animeNumber)
            {
                // Out-of-range numbers are ignored without an error.
                this.animaController[_animeNumber].IsLooping = _isLoop;
            }
        }

        /// <summary>
        /// Forwards a current/end time pair to the custom controller; Character uses it to pick a
        /// window of the timeline for each animation id.
        /// </summary>
        protected void SetAnimetionTime(long _current, long _end)
        {
            animeContrl.SetAnimationUseTime(_current, _end);
        }

        /// <summary>
        /// アニメーションブレンドをする時間
        /// </summary>
        public long AnimeBlendTime
        {
            get { return this.animeBlendTime; }
            set { this.animeBlendTime = value; }
        }

        public override void Rendering()
        {
            GraphicsDevice device = Game1.GetObject.GraphicsDevice;

            Matrix mat = ComputeMatrix();

            animeContrl.World = mat;

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // These parameter names are looked up on each mesh effect; after LoadModel the
                    // former palette-effect parts hold Skin clones.
                    effect.Parameters["DiffuseColor"].SetValue(new Vector4(1.0f, 1.0f, 1.0f, 1.0f));
                    effect.Parameters["AmbientColor"].SetValue(new Vector4(0.5f, 0.5f, 0.5f, 1.0f));
                    effect.Parameters["View"].SetValue(Camera.GetObject().ViewMartix);
                    effect.Parameters["Projection"].SetValue(Camera.GetObject().ProjectionMatrix);
                    effect.Parameters["World"].SetValue(mat);
                }
            }

            // The animator was made invisible in LoadModel, so drawing happens here through the
            // custom controller, using the World matrix set above.
            animeContrl.Draw(Game1.GetObject.GameTime);
        }
    }
}
