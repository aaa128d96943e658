/*
 * Drives the single player character model on top of AnimationModel. SetAnime picks an animation
 * by limiting playback to a time window and setting a speed. lastAnimeNum both blocks repeated
 * selections and decides, in UpdateMatrix, how often foot smoke and step sounds fire. ChangeModel,
 * Restart, Reset and ResetFootChange trigger or clear effects through the shared EffectFacade,
 * which UpdateMatrix updates and Draw draws each frame. Rendering draws the Rakkasan model while
 * the player is slow-falling, and otherwise the skinned model with camera-based lighting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    class Character : AnimationModel
    {
        private Matrix mat;
        private float roty;
        private Rakkasan rakka;

        private EffectFacade ef;
        private int lastAnimeNum;
        private bool isSlow;
        private byte runCount;

        /// <summary>
        /// シングルトンのインスタンス
        /// </summary>
        private static Character character;
        /// <summary>
        /// The instance is created on the first call, and later calls return that same one.
        /// </summary>
        public static Character GetInstance()
        {
            if (Character.character == null)
            {
                Character.character = new Character();
            }
            return Character.character;
        }
        // コンストラクタ
        private Character() : base(ModelName.Chara)
        {
            // 位置
            this.position = Vector3.Zero;

            // 拡大率
            this.scale.X = 0.1f;
            this.scale.Y = 0.1f;
            this.scale.Z = 0.1f;

            // LoadModel set clip 0 to loop; looping is switched off here, before SetAnime picks
            // the starting time window.
            this.SetAnimeLooping(0, false);

            // -1 never equals a byte-cast id, so the first SetAnime call always applies its
            // window.
            this.lastAnimeNum = -1;

            this.rakka = new Rakkasan();

            SetAnime(CharaAnimeID.Landing);

            this.ef = EffectFacade.GetInstance();
            this.isSlow = false;

            this.runCount = 0;
        }

        public void UpdateMatrix()
        {
            this.mat = this.ComputeMatrix();

            if (!ActionFacade.GetInstance().IsRestart)
            {
                if (this.lastAnimeNum == 1)
                {
                    // The counter rises before the test, so with a limit of 15 a smoke puff and
                    // step sound come every 16th call and the counter restarts at 0.
                    runCount++;
                    if (runCount > 15)
                    {
                        ef.AddFootSmoke(this.position);
                        runCount = 0;
                        Sound.GetObject().PlaySE(SeID.Step);
                    }
                }
                else if (this.lastAnimeNum == 2)
                {
                    runCount++;
                    // This branch fires every 12th call. The smoke is placed 50 units along the
                    // player's up vector and 15 units along or against the right vector, with
                    // RotDir choosing the side.
                    if (runCount > 11)
                    {
                        Player p = Player.GetInstance();
                        Vector3 v = this.position + p.ActionFacade.UpVector * 50;
                        if (p.ActionFacade.RotDir)
                        {
                            v += p.ActionFacade.RightVector * 15;
                        }
                        else
                        {
                            v -= p.ActionFacade.RightVector * 15;
                        }
                        ef.AddFootSmoke(v);
                        Sound.GetObject().PlaySE(SeID.Step);
                        runCount = 0;
                    }
                }
            }
            else
            {
                // While the player is restarting no smoke is spawned and the step counter is
                // cleared, so counting starts fresh afterwards.
                runCount = 0;
            }
            // The effect facade is updated on every call, whether or not the player is restarting.
            ef.Update();
        }

        public void SetRotY(float _y)
        {
            this.roty = _y;
        }

        public void Draw()
        {
            // Effects are drawn even when the model is hidden during restart, game clear,
            // countdown or the Asobi state.
            this.ef.Draw3D();
            // 描画
            if (!Player.GetInstance().ActionFacade.IsRestart && !Player.GetInstance().ActionFacade.IsGameClear && GameState.GetInstance().NowState != State.CountDown && GameState.GetInstance().NowState != State.Asobi)
            {
                Rendering();
            }
        }

        /// <summary>
        /// モデルの変更
        /// </summary>
        public void ChangeModel(bool _isChange)
        {
            // Only a change of state acts; a repeated call with the same value finds isSlow
            // already matching and plays no sound or smoke.
            if (_isChange)
            {
                if (!this.isSlow)
                {
                    Sound.GetObject().PlaySE(SeID.Open);
                    this.isSlow = true;
                    ef.AddChangeSmoke(this.position);
                }
            }
            else
            {
                if(this.isSlow)
                {
                    Sound.GetObject().PlaySE(SeID.Close);
                    this.isSlow = false;
                    ef.AddChangeSmoke(this.position);
                }
            }
        }

        public void Restart()
        {
            ef.AddAwaySmoke(this.position);
        }

        public void Reset()
        {
            // Reset and ResetFootChange differ only in which EffectFacade reset they call; both
            // clear the slow state and step counter and return to the Stand animation.
            this.ef.Reset();
            this.isSlow = false;
            this.runCount = 0;
            this.SetAnime(CharaAnimeID.Stand);
        }

        public void ResetFootChange()
        {
            this.ef.ResetFootChange();
            this.isSlow = false;
            this.runCount = 0;
            this.SetAnime(CharaAnimeID.Stand);
        }

        public override void Rendering()
        {
            // 体の向き(回転は入れないと変になる)
            Matrix mat = Matrix.CreateRotationY(MathHelper.ToRadians(roty)) * this.ComputeMatrix();

            // While slow-falling, the Rakkasan model is drawn in place of the skinned body, taking
            // this object's transform and the same Y-rotated matrix.
            if (Player.GetInstance().ActionFacade.IsSlowFall)
            {
                this.rakka.Position = this.position;
                this.rakka.Rotation = this.rotation;
                this.rakka.Scale = this.scale;

                this.rakka.Rendering(mat);
            }
            else
            {

                GraphicsDevice device = Game1.GetObject.GraphicsDevice;

                this.animeContrl.World = mat;

                Vector3 camV = Camera.GetObject().Direction;
                // The camera direction is passed as a Vector4 with w fixed at 1.
                Vector4 dir = new Vector4(camV.X, camV.Y, camV.Z, 1);

                foreach (ModelMesh mesh in this.model.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["DiffuseColor"].SetValue(new Vector4(0.5f, 0.5f, 0.5f, 1.0f));
                        effect.Parameters["AmbientColor"].SetValue(new Vector4(0.4f, 0.4f, 0.4f, 1.0f));
                        effect.Parameters["Direction"].SetValue(dir);
                        effect.Parameters["View"].SetValue(Camera.GetObject().ViewMartix);
                        effect.Parameters["Projection"].SetValue(Camera.GetObject().ProjectionMatrix);
                        effect.Parameters["World"].SetValue(mat);
                    }
                }

                this.animeContrl.Draw(Game1.GetObject.GameTime);
            }
        }

        /// <summary>
        /// 自分でアニメ設定するための設定
        /// </summary>
        public void SetAnime(CharaAnimeID _id)
        {
            // A repeated request for the current id returns at once, so calling this every frame
            // does not call SetAnimetionTime again.
            if (this.lastAnimeNum == (byte)_id) return;
            
            switch (_id)
            {
                // Each case sets a current/end time window and a speed. Integer division gives
                // 166666 by default, 200000 for Walk and 166666 * 4 = 666664 for Clime.
                case CharaAnimeID.Stand: SetAnimetionTime(45691600, 63739782); speed = 2500000 / 15; break;
                case CharaAnimeID.Run: SetAnimetionTime(91383200, 96637734); speed = 2500000 / 15; break;
                case CharaAnimeID.Clime: SetAnimetionTime(137074800, 147812326); speed = 2500000 / 15 * 4; break;
                case CharaAnimeID.JumpStart: SetAnimetionTime(182766400, 184365606); speed = 2500000 / 15; break;
                case CharaAnimeID.JunpUp: SetAnimetionTime(184594064, 187107102); speed = 2500000 / 15; break;
                case CharaAnimeID.Jumping: SetAnimetionTime(205612200, 209952902); speed = 2500000 / 15; break;
                case CharaAnimeID.Landing: SetAnimetionTime(187335560, 195331590); speed = 2500000 / 15; break;
                case CharaAnimeID.WallKick: SetAnimetionTime(214750520, 216349726); speed = 2500000 / 15; break;
                case CharaAnimeID.WallUp: SetAnimetionTime(216578184, 218177390); speed = 2500000 / 15; break;
                case CharaAnimeID.Walk: SetAnimetionTime(228458000, 246963098); speed = 3000000 / 15; break;
                case CharaAnimeID.Around: SetAnimetionTime(274149600, 319155826); speed = 2500000 / 15; break;
                case CharaAnimeID.DamageStart: SetAnimetionTime(319841200, 320983490); speed = 2500000 / 15; break;
                case CharaAnimeID.Damage: SetAnimetionTime(321211948, 324638818); speed = 2500000 / 15; break;
                case CharaAnimeID.Nage: SetAnimetionTime(331264100, 339260130); speed = 2500000 / 15; break;
                case CharaAnimeID.Dash: SetAnimetionTime(456916000, 462170000); speed = 2500000 / 15; break;
            }

            // lastAnimeNum is updated even for an id with no case; the previous window and speed
            // then remain.
            this.lastAnimeNum = (byte)_id;
        }
    }
}
