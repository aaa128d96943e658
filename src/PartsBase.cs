/*
 * Provides the base for stage parts the player can touch, and a checkpoint part built on it.
 * PartsBase holds speeds, an action type, the previous position and four status bits packed into
 * one byte. AddPlayerPos uses the action type to carry the player along with the part's rotation
 * or movement since its last update. GetItem reports a collected part to Stage once. CheckPoint
 * spins in place, records when it is touched, and renders with a texture chosen by the stage's
 * check state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    abstract class PartsBase:MyModel
    {
        protected float rotSpeed;               //回転速度
        protected float moveSpeed;              //移動速度
        
        protected PartsActionType type;         //近づいた時、どう作用するか
        /// <summary>
        /// Position before the current update. A subclass's Update stores it first, so AddPlayerPos
        /// can move the player by this update's displacement.
        /// </summary>
        protected Vector3 lastPos;              //過去の位置
        protected ModelName colModel;           //当たり判定の際のモデルID
        protected short timeCount;              //カウント

        /// <summary>
        /// Bit 1 is item, 2 is in use, 4 is off screen and 8 is checkpoint. These bits are read and
        /// written only through the properties below.
        /// </summary>
        byte flag;                              //状態フラグ
        
        public abstract void Update();          //更新
        public abstract void Draw();            //描画
        public abstract void Draw2();           //描画

        public PartsBase(ModelName _id):base(_id)
        {
            rotSpeed = moveSpeed = 0;
            type = PartsActionType.NoAction;
            lastPos = Vector3.Zero;

            // Parts start in use, so the first GetItem collects them.
            IsUse = true;
            IsCheckPoint = false;
        }

        /// <summary>
        /// ステージパーツの設定 既存スクリプトでの設定の際に使われる
        /// </summary>
        /// <param name="_pos">位置</param>
        /// <param name="_rot">回転</param>
        /// <param name="_scl">拡大縮小</param>
        /// <param name="_type">当たり判定時にどう動くか</param>
        /// <param name="_num">移動量</param>
        public virtual void Setting(Vector3 _pos, Vector3 _rot, Vector3 _scl, PartsActionType _type, float _num)
        {
            position = _pos;
            rotation = _rot;
            scale = _scl;
            type = _type;
            timeCount = 0;
            // One number drives both speeds: moveSpeed takes it as is and rotSpeed takes a tenth
            // of it, so 20 gives a rotSpeed of 2 degrees.
            moveSpeed = _num;
            rotSpeed = _num * 0.1f;
        }

        /// <summary>
        /// プレイヤーの位置に影響を加える 主にステージパーツの挙動と同期するため
        /// </summary>
        public virtual void AddPlayerPos()
        {
            Vector3 vec2playerPos;
            Vector3 vec2center;
            float length;

            switch (type)
            {
                // 当たっても、何も動かない
                case PartsActionType.NoAction:
                    break;

                // 当たったら少し回転する。現在モデルは回転のみ使われていない。
                case PartsActionType.Rotate:
                    vec2playerPos = Player.GetInstance().Position;
                    // Turns the player's offset from the part's center about Z by rotSpeed degrees
                    // while keeping its length, so the player orbits with the part. For example,
                    // an offset of (100, 0, 0) with rotSpeed 90 becomes (0, 100, 0).
                    vec2center = vec2playerPos - position;
                    length = vec2center.Length();
                    vec2center.Normalize();
                    vec2center = Vector3.Transform(vec2center, Matrix.CreateRotationZ(
                        (MathHelper.ToRadians(rotSpeed))));
                    Player.GetInstance().Position =
                        position + vec2center * length;
                    break;

                // 当たったら少し移動する。
                case PartsActionType.Move:
                    // Adds the part's movement since lastPos so the player rides along. The result
                    // is zero if the part has not moved since its Update stored lastPos.
                    Player.GetInstance().Position += position - lastPos;
                    break;

                // 当たったら少し移動・自転する。
                case PartsActionType.Sincos:
                    // Applies the orbit of Rotate first and then the translation of Move, with the
                    // orbit centered on the part's current position.
                    vec2playerPos = Player.GetInstance().Position;
                    vec2center = vec2playerPos - position;
                    length = vec2center.Length();
                    vec2center.Normalize();
                    vec2center = Vector3.Transform(vec2center, Matrix.CreateRotationZ(
                        (MathHelper.ToRadians(rotSpeed))));
                    Player.GetInstance().Position =
                        position + vec2center * length;
                    Player.GetInstance().Position += position - lastPos;
                    break;

                default:
                    break;
            }
        }

        public virtual void GetItem()
        {
            // Collects only once: the stage is given the part's position and roll, then IsUse is
            // cleared so that later calls do nothing.
            if (IsUse)
            {
                Stage.GetInstance().SubItem(position,RotZ);
                IsUse = false;
            }
        }

        /// <summary>ステージパーツにプレイヤーが近づいた際の動作</summary>
        public PartsActionType ActionType
        {
            get { return type; }
        }

        /// <summary>当たり判定に使うモデル</summary>
        public ModelName CollisionModel
        {
            get { return colModel; }
        }

        /// <summary>アイテムかどうか</summary>
        public bool IsItem
        {
            get { return Flag.GetFlag(flag, 1); }
            protected set
            {
                if (value)
                {
                    Flag.FlagOn(ref flag, 1);
                }
                else
                {
                    Flag.FlagOff(ref flag, 1);
                }
            }
        }

        /// <summary>使用判定</summary>
        public bool IsUse
        {
            get { return Flag.GetFlag(flag, 2); }
            protected set
            {
                if (value)
                {
                    Flag.FlagOn(ref flag, 2);
                }
                else
                {
                    Flag.FlagOff(ref flag, 2);
                }
            }
        }
        /// <summary>パーツが画面外かどうか</summary>
        public bool IsOut
        {
            get { return Flag.GetFlag(flag, 4); }
            protected set
            {
                if (value)
                {
                    Flag.FlagOn(ref flag, 4);
                }
                else
                {
                    Flag.FlagOff(ref flag, 4);
                }
            }
        }

        /// <summary>
        /// Set by CheckPoint's constructor; PartsBase's constructor clears it for all other parts.
        /// </summary>
        public bool IsCheckPoint
        {
            get { return Flag.GetFlag(flag, 8); }
            protected set
            {
                if (value)
                {
                    Flag.FlagOn(ref flag, 8);
                }
                else
                {
                    Flag.FlagOff(ref flag, 8);
                }
            }
        }
    }

    class CheckPoint : PartsBase
    {
        bool isCheck;

        public CheckPoint()
            : base(ModelName.CheckPoint)
        {
            // Collision uses a different model id from the one that is drawn.
            colModel = ModelName.Tansu1_Collision;
            IsItem = false;
            IsOut = false;
            IsCheckPoint = true;
            isCheck = false;
        }

        public override void Update()
        {
            // lastPos is refreshed before turning, and position never changes here, so a Move
            // action on this part displaces the player by zero.
            lastPos = position;
            // Spins by rotSpeed degrees on each update, which is a tenth of the number passed to
            // Setting.
            RotZ += rotSpeed;
        }

        public override void GetItem()
        {
            // Replaces the base collection: it only records that this checkpoint was touched,
            // without notifying Stage or clearing IsUse.
            if (!isCheck)
            {
                isCheck = true;
            }
        }

        // 外枠描画
        public override void Draw()
        {
            // Drawn in its own orientation, not as a billboard. With Alpha 1 it renders at once;
            // otherwise it is queued in Basic.
            Draw(false);
        }
        // 外枠描画
        public override void Draw2()
        {
            Draw(false);
        }

        public override void Rendering()
        {
            // アイテムの外枠描画
            Model model = ModelManage.GetObject().GetModel(UseModel);
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            BasicEffect basicEffect;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    basicEffect = (BasicEffect)effect;
                    basicEffect.LightingEnabled = true;
                    basicEffect.EnableDefaultLighting();
                    basicEffect.PreferPerPixelLighting = true;
                    // The texture follows the stage-wide IsCheck flag, not this part's own
                    // isCheck, so every checkpoint shows the same state.
                    if (Stage.GetInstance().IsCheck)
                    {
                        basicEffect.Texture = TextureManage.GetInstance().GetTexture(TextureName.CheckOn);
                    }
                    else
                    {
                        basicEffect.Texture = TextureManage.GetInstance().GetTexture(TextureName.CheckOff);
                    }
                    // Applies the bone transform, then scale, then a 90-degree turn about the X
                    // axis, then the roll from RotZ, then a move to the part's X and Y at a fixed
                    // Z of -50. PosZ is ignored.
                    basicEffect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(Scale) *
                                        (Matrix.CreateFromQuaternion(Quaternion.CreateFromAxisAngle(Vector3.Right, MathHelper.ToRadians(90))) * Matrix.CreateRotationZ(MathHelper.ToRadians(rotation.Z))) *
                                        Matrix.CreateTranslation(new Vector3(position.X, position.Y, -50));
                    basicEffect.DiffuseColor = Vector3.One;
                    basicEffect.AmbientLightColor = new Vector3(0.4f, 0.4f, 0.4f);
                    basicEffect.EmissiveColor = Vector3.Zero;
                    basicEffect.SpecularColor = Vector3.Zero;
                    basicEffect.SpecularPower = 100;
                    basicEffect.Alpha = Alpha;
                    if (Camera.GetObject() == null)
                    {
                        basicEffect.View = Matrix.Identity;
                        basicEffect.Projection = Matrix.Identity;
                    }
                    else
                    {
                        basicEffect.View = Camera.GetObject().ViewMartix;
                        basicEffect.Projection = Camera.GetObject().ProjectionMatrix;
                    }
                }
                mesh.Draw();
            }
        }
    }
}
