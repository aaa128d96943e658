/*
 * Defines the transform-holding base types, the model, billboard and effect classes that draw 3D
 * objects with BasicEffect, and a per-stage record of clear ranks. Object stores a position, a
 * rotation in degrees and a direction. GameObject adds a scale, a clamped alpha, a camera depth
 * and a collision radius, and builds world matrices either as a normal scale-rotate-translate or
 * as one that faces the camera. MyModel looks its mesh up from ModelManage by id; when drawn, it
 * renders at once if opaque, or if translucent queues itself in Basic for depth-sorted rendering
 * later. Billboard renders a textured, unlit model that faces the camera, GetKobanEffect steps a
 * billboard through a short run of textures, and ClearState keeps one rank per stage.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Xclna.Xna.Animation;

/// <summary>
/// ゲーム内に表示する3Dモデルを扱うクラス
/// </summary>

namespace Ninja360
{
    /// <summary>
    /// 位置,方向,回転を持つオブジェクトのクラス
    /// </summary>
    class Object
    {
        protected Vector3 position;     //位置
        /// <summary>
        /// Degrees per axis. ComputeMatrix converts them to radians, with Y as yaw, X as pitch and
        /// Z as roll.
        /// </summary>
        protected Vector3 rotation;     //回転
        protected Vector3 direction;    //方向

        protected Object()
        {
            Position = Vector3.Zero;
            Rotation = Vector3.Zero;
            Direction = Vector3.Forward;
        }

        /// <summary>
        /// オブジェクトを移動
        /// </summary>
        /// <param name="_volume">移動量</param>
        public virtual void Move(Vector3 _volume)
        {
            Position += _volume;
        }
        /// <summary>
        /// オブジェクトを移動
        /// </summary>
        /// <param name="_x">X方向移動量</param>
        /// <param name="_y">Y方向移動量</param>
        /// <param name="_z">Z方向移動量</param>
        public virtual void Move(float _x, float _y, float _z)
        {
            PosX += _x;
            PosY += _y;
            PosZ += _z;
        }

        /// <summary>
        /// オブジェクトを回転
        /// </summary>
        /// <param name="_volume">回転量</param>
        public virtual void Rotate(Vector3 _volume)
        {
            Rotation += _volume;
        }

        /// <summary>
        /// オブジェクトを回転
        /// </summary>
        /// <param name="_x">X軸回転度</param>
        /// <param name="_y">Y軸回転度</param>
        /// <param name="_z">Z軸回転度</param>
        public virtual void Rotate(float _x, float _y, float _z)
        {
            RotX += _x;
            RotY += _y;
            RotZ += _z;
        }

        /// <summary>位置</summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>posのX成分</summary>
        public float PosX
        {
            get { return position.X; }
            set { position.X = value; }
        }

        /// <summary>posのY成分</summary>
        public float PosY
        {
            get { return position.Y; }
            set { position.Y = value; }
        }

        /// <summary>posのZ成分</summary>
        public float PosZ
        {
            get { return position.Z; }
            set { position.Z = value; }
        }

        /// <summary>回転</summary>
        public Vector3 Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>rotの回転軸</summary>
        public float RotX
        {
            get { return rotation.X; }
            set { rotation.X = value; }
        }

        /// <summary>rotの回転軸</summary>
        public float RotY
        {
            get { return rotation.Y; }
            set { rotation.Y = value; }
        }

        /// <summary>rotの回転軸</summary>
        public float RotZ
        {
            get { return rotation.Z; }
            set { rotation.Z = value; }
        }

        /// <summary>方向</summary>
        public Vector3 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>dirのX成分</summary>
        public float DirX
        {
            get { return direction.X; }
            set { direction.X = value; }
        }

        /// <summary>dirのY成分</summary>
        public float DirY
        {
            get { return direction.Y; }
            set { direction.Y = value; }
        }

        /// <summary>dirのZ成分</summary>
        public float DirZ
        {
            get { return direction.Z; }
            set { direction.Z = value; }
        }
    }

    /// <summary>
    /// Modelを描画するクラス
    /// </summary>
    abstract class GameObject : Object
    {
        /// <summary>
        /// Per-axis factors. Both world-matrix builders apply the scale first, so it acts along the
        /// object's own axes.
        /// </summary>
        protected Vector3 scale;
        float alpha;             //透明度
        /// <summary>
        /// Cached by ComputeDistance each time it runs.
        /// </summary>
        float distance;     //カメラとの距離
        float radius;       //当たり判定の半径

        /// <summary>
        /// 純粋仮想関数(子クラスで必ず定義する必要がある)
        /// </summary>
        public abstract void Rendering();

        protected GameObject()
        {
            Scale = Vector3.One;
            distance = 0;
            Alpha = 1;
        }

        /// <summary>
        /// 現在のPosition,Rotaitonを元に、ワールド変換行列を生成する
        /// </summary>
        /// <returns>現在の姿勢を表す行列</returns>
        public virtual Matrix ComputeMatrix()
        {
            // Scale first, then rotation, then translation, so the model is sized and turned
            // around its own origin before it is moved. For example, Scale 2, RotY 90 and Position
            // (10, 0, 0) doubles the model, turns it a quarter turn about Y, and then places it at
            // X 10.
            return
                Matrix.CreateScale(Scale) *
                Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(RotY),MathHelper.ToRadians(RotX),MathHelper.ToRadians(RotZ)) *
                Matrix.CreateTranslation(Position);
        }

        /// <summary>
        /// カメラを原点とした座標変換
        /// </summary>
        /// <returns>現在の姿勢を表す行列</returns>
        public virtual Matrix ComputeMatrixA()
        {
            // With no camera, the billboard renderer's fixed view (from (0, 200, 500) to the
            // origin) is faced instead.
            Camera camera = Camera.GetObject();
            // カメラが見ている方向は、カメラの位置から見たターゲットの位置への方向なので、
            // 行列を逆行列（転置行列）にします
            Matrix worldA = camera == null ? Matrix.CreateLookAt(new Vector3(0, 200, 500), Vector3.Zero, Vector3.Up) : Matrix.CreateLookAt(camera.Position, camera.Target, camera.Up);
            // Inverting the view matrix yields the camera's own orientation and position in the
            // world. Applying that rotation to the object keeps it in the same orientation
            // relative to the camera, however the camera turns.
            worldA = Matrix.Invert(worldA);
            // The camera's translation in the inverted matrix is replaced with the object's
            // position, so only the rotation part of the camera is kept.
            worldA.M41 = PosX;
            worldA.M42 = PosY;
            worldA.M43 = PosZ;
            // Scale is multiplied in front so it stretches the object along its own axes before
            // the camera rotation turns it.
            worldA = Matrix.CreateScale(scale) * worldA;
             
            return worldA;
        }

        /// <summary>
        /// カメラとの距離を算出
        /// </summary>
        /// <param name="_camera">カメラ情報</param>
        /// <returns>自分とカメラとの距離</returns>
        public float ComputeDistance(Camera _camera)
        {
            // Measures depth along the camera's view direction, not straight-line distance, by
            // projecting the offset onto Direction. With the camera at the origin looking along
            // (0, 0, -1) and the object at (30, 0, -100), the result is 100 if Direction has
            // length 1, and objects behind the camera come out negative. Basic sorts by this
            // value.
            return distance = Vector3.Dot(Position - _camera.Position, _camera.Direction);
        }

        /// <summary>
        /// オブジェクトを拡大縮小
        /// </summary>
        /// <param name="_volume">拡大縮小量</param>
        public virtual void Scaling(Vector3 _volume)
        {
            Scale += _volume;
        }

        /// <summary>
        /// オブジェクトを拡大縮小
        /// </summary>
        /// <param name="_x">X方向拡大縮小量</param>
        /// <param name="_y">Y方向拡大縮小量</param>
        /// <param name="_z">Z方向拡大縮小量</param>
        public virtual void Scaling(float _x,float _y,float _z)
        {
            SclX += _x;
            SclY += _y;
            SclZ += _z;
        }

        /// <summary>拡大縮小量</summary>
        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>拡大縮小量のX軸倍率</summary>
        public float SclX
        {
            get { return scale.X; }
            set { scale.X = value; }
        }

        /// <summary>拡大縮小量のY軸倍率</summary>
        public float SclY
        {
            get { return scale.Y; }
            set { scale.Y = value; }
        }

        /// <summary>拡大縮小量のZ軸倍率</summary>
        public float SclZ
        {
            get { return scale.Z; }
            set { scale.Z = value; }
        }

        /// <summary>透明度</summary>
        public float Alpha
        {
            get { return alpha; }
            set
            {
                // Clamped into 0 to 1, so 1.5 is stored as 1 and -0.2 as 0. MyModel.Draw treats
                // anything under 1 as translucent.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }

                alpha = value;
            }
        }

        /// <summary>当たり半径</summary>
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }
    }

    /// <summary>
    /// 回転,移動,拡大などの機能を持つ3Dモデル
    /// </summary>
    class MyModel : GameObject
    {
        Vector3 color;          //色味
        /// <summary>
        /// Kept as a byte and cast back to ModelName whenever the mesh is looked up.
        /// </summary>
        byte modelName;         //モデルの種類
        bool isBillboard;       //カメラ方向を向くか
        float specularPower;    //ハイライト表示範囲

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_name"></param>
        public MyModel(ModelName _name)
        {
            modelName = (byte)_name;
            color = Vector3.One;
            isBillboard = false;
            ModelColor = new Vector3(0.68f, 0.68f, 0.68f);
            SpecularPower = 1000.0f;
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(bool _isBillboard)
        {
            // Stored so that a deferred Rendering, run later from Basic.Draw, uses the same
            // billboard choice as this call.
            isBillboard = _isBillboard;

            // 透明ならば、半透明リストに登録
            if (Alpha < 1)
            {
                // Translucent models are handed to the shared queue so that Basic can sort them by
                // camera depth and draw them later. Basic.GetInstance must already have created
                // the queue, because GetObject does not create it.
                Basic.GetObject().SetDrawObjectData(this);
            }
            // 不透明ならば即描画
            else
            {
                Rendering();
            }
        }

        /// <summary>
        /// 純粋仮想関数(描画)
        /// </summary>
        public override void Rendering()
        {
            // The mesh is fetched by id on every call, so a change to UseModel takes effect on the
            // next draw.
            Model mModel = ModelManage.GetObject().GetModel((ModelName)modelName);
            // Each mesh is placed by its bone's transform before the object's world matrix.
            Matrix[] mtransforms = new Matrix[mModel.Bones.Count];
            mModel.CopyAbsoluteBoneTransformsTo(mtransforms);
            BasicEffect mbasicEffect;
            foreach (ModelMesh l_mesh in mModel.Meshes)
            {
                foreach (Effect meffect in l_mesh.Effects)
                {
                    mbasicEffect = (BasicEffect)meffect;
                    mbasicEffect.LightingEnabled = true;
                    mbasicEffect.EnableDefaultLighting();
                    mbasicEffect.PreferPerPixelLighting = true;
                    // Billboards use the camera-facing matrix so the model turns with the camera.
                    // Other models use their own Rotation.
                    if (isBillboard)
                    {
                        mbasicEffect.World = mtransforms[l_mesh.ParentBone.Index] * ComputeMatrixA();
                    }
                    else
                    {
                        mbasicEffect.World = mtransforms[l_mesh.ParentBone.Index] * ComputeMatrix();
                    }
                    mbasicEffect.DiffuseColor = ModelColor;
                    mbasicEffect.AmbientLightColor = new Vector3(0.68f, 0.68f, 0.68f);
                    mbasicEffect.EmissiveColor = Vector3.Zero;
                    mbasicEffect.SpecularColor = Vector3.One;
                    mbasicEffect.SpecularPower = specularPower;
                    mbasicEffect.Alpha = Alpha;
                    // Without a camera, the view and projection are identity, so transformed
                    // vertices are used directly as clip-space positions.
                    if (Camera.GetObject() == null)
                    {
                        mbasicEffect.View = Matrix.Identity;
                        mbasicEffect.Projection = Matrix.Identity;
                    }
                    else
                    {
                        mbasicEffect.View = Camera.GetObject().ViewMartix;
                        mbasicEffect.Projection = Camera.GetObject().ProjectionMatrix;
                    }
                }
                l_mesh.Draw();
            }
        }
        /// <summary>
        /// マトリックスを受け取る
        /// </summary>
        /// <param name="_matWorld"></param>
        public virtual void Rendering(Matrix _matWorld)
        {
 	        // For callers that supply the whole world matrix. This overload ignores Position,
 	        // Rotation, Scale and ModelColor, and draws with white diffuse, dimmer ambient light
 	        // and no specular highlight.
 	        Model mModel = ModelManage.GetObject().GetModel((ModelName)modelName);
            Matrix[] mtransforms = new Matrix[mModel.Bones.Count];
            mModel.CopyAbsoluteBoneTransformsTo(mtransforms);
            BasicEffect mbasicEffect;
            foreach (ModelMesh l_mesh in mModel.Meshes)
            {
                foreach (Effect meffect in l_mesh.Effects)
                {
                    mbasicEffect = (BasicEffect)meffect;
                    mbasicEffect.LightingEnabled = true;
                    mbasicEffect.EnableDefaultLighting();
                    mbasicEffect.PreferPerPixelLighting = true;
                    mbasicEffect.World = mtransforms[l_mesh.ParentBone.Index] * _matWorld;
                    mbasicEffect.DiffuseColor = new Vector3(1, 1, 1);
                    mbasicEffect.AmbientLightColor = new Vector3(0.4f, 0.4f, 0.4f);
                    mbasicEffect.EmissiveColor = Vector3.Zero;
                    mbasicEffect.SpecularColor = Vector3.Zero;
                    mbasicEffect.SpecularPower = 100;
                    mbasicEffect.Alpha = Alpha;
                    if (Camera.GetObject() == null)
                    {
                        mbasicEffect.View = Matrix.Identity;
                        mbasicEffect.Projection = Matrix.Identity;
                    }
                    else
                    {
                        mbasicEffect.View = Camera.GetObject().ViewMartix;
                        mbasicEffect.Projection = Camera.GetObject().ProjectionMatrix;
                    }
                }
                l_mesh.Draw();
            }
        }

        /// <summary>使用モデル名</summary>
        public ModelName UseModel
        {
            get { return (ModelName)modelName; }
            set { modelName = (byte)value; }
        }

        /// <summary>モデルの色味</summary>
        public Vector3 ModelColor
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>カメラ向きに表示するか</summary>
        public bool IsBillboard
        {
            // Read-only here; each Draw call sets it.
            get { return isBillboard; }
        }

        /// <summary>ハイライト表示範囲</summary>
        public float SpecularPower
        {
            get { return specularPower; }
            set { specularPower = value; }
        }
    }

    class Billboard:MyModel
    {
        /// <summary>
        /// Texture id kept as a byte and cast back to TextureName when the texture is looked up.
        /// </summary>
        protected byte useTexture;     //使用テクスチャ
        public Billboard(TextureName _name):base(ModelName.Billboard)
        {
            useTexture = (byte)_name;
            // Just below 1, so MyModel.Draw queues the billboard in Basic for sorted, blended
            // drawing instead of drawing it at once.
            Alpha = 0.9999f;
        }
        /// <summary>
        /// 使用テクスチャ番号を設定
        /// </summary>
        /// <param name="_name"></param>
        public void SetUseTexture(TextureName _name)
        {
            useTexture = (byte)_name;
        }

        public override void Rendering()
        {
            GraphicsDevice device = Game1.GetObject.GraphicsDevice;
            // These device states stay set after this call, so whatever is drawn next inherits
            // depth testing and non-premultiplied alpha blending.
            device.DepthStencilState = DepthStencilState.Default;
            device.BlendState = BlendState.NonPremultiplied;
            Model mModel = ModelManage.GetInstance().GetModel(UseModel);
            BasicEffect mbasicEffect;
            foreach (ModelMesh l_mesh in mModel.Meshes)
            {
                foreach (Effect meffect in l_mesh.Effects)
                {
                    mbasicEffect = (BasicEffect)meffect;
                    // With lighting off, the texture tinted by DiffuseColor sets the color alone.
                    mbasicEffect.LightingEnabled = false;
                    mbasicEffect.PreferPerPixelLighting = false;
                    // The roll about Z is applied in the model's own plane before the
                    // camera-facing matrix. RotZ therefore spins the sprite within that plane
                    // while the whole sprite keeps facing the camera.
                    mbasicEffect.World = Matrix.CreateRotationZ(MathHelper.ToRadians(RotZ)) * ComputeMatrixA();
                    mbasicEffect.DiffuseColor = ModelColor;
                    mbasicEffect.Alpha = Alpha;
                    mbasicEffect.TextureEnabled = true;
                    mbasicEffect.Texture = TextureManage.GetObject().GetTexture((TextureName)useTexture);
                    Camera c = Camera.GetObject();
                    if (c == null)
                    {
                        // The same fixed viewpoint as ComputeMatrixA's fallback, paired with a
                        // 45-degree perspective at the window's aspect ratio, so a billboard can
                        // be seen before any camera exists.
                        mbasicEffect.View = Matrix.CreateLookAt(
                            new Vector3(0, 200, 500),
                            Vector3.Zero,
                            Vector3.Up);
                        mbasicEffect.Projection =
                            Matrix.CreatePerspectiveFieldOfView(
                        MathHelper.ToRadians(45),
                        (float)WindowSize.Width / (float)WindowSize.Height,   // 画面のアスペクト比
                        10,       // ニア クリッピング面
                        10000);    // ファー クリッピング面
                    }
                    else
                    {
                        mbasicEffect.View = c.ViewMartix;
                        mbasicEffect.Projection = c.ProjectionMatrix;
                    }
                }
                l_mesh.Draw();
            }
        }
    }

    class GetKobanEffect : Billboard
    {
        /// <summary>
        /// texNum counts the frames shown after the first one, and useTime counts Update calls
        /// within the current frame.
        /// </summary>
        byte texNum;
        byte useTime;
        bool isUse;

        public GetKobanEffect():base(TextureName.GetKobanEffect01)
        {
            Alpha = 0.9999f;
            texNum = 0;
            isUse = false;
            ModelColor = new Vector3(1, 1, 1);
        }

        public void Update()
        {
            if (isUse)
            {
                // Advances one frame every third call: useTime goes 1, 2, 3, and at 3 it resets
                // and texNum steps. The effect stops when texNum reaches 10, which is 30 calls
                // after Setting.
                useTime++;
                if (useTime > 2)
                {
                    useTime = 0;
                    texNum++;
                    if (texNum <= 9)
                    {
                        // Enum arithmetic: offsets 1 to 9 select the nine TextureName values that
                        // follow GetKobanEffect01, which are taken to be the next frames in order.
                        SetUseTexture(TextureName.GetKobanEffect01 + texNum);
                    }
                    else
                    {
                        isUse = false;
                    }
                }
            }
        }
        /// <summary>
        /// 設定
        /// </summary>
        /// <param name="_pos">そのアイテムの位置</param>
        public void Setting(Vector3 _pos,float _rotZ)
        {
            // Writes the field directly, then shifts the effect 50 units toward negative Z from
            // the item's position.
            position = _pos;
            PosZ -= 50;
            RotZ = _rotZ;
            // Restarts both counters so that Update begins a fresh run.
            isUse = true;
            useTime = 0;
            texNum = 0;
        }

        public void Draw3D()
        {
            // Always drawn as a billboard. Because Alpha is below 1, this queues the effect in
            // Basic rather than drawing it now.
            Draw(true);
        }

        public bool IsUse
        {
            get { return isUse; }
        }
    }
    // リザルトで記録する評価
    class ClearState
    {
        /// <summary>
        /// One rank byte per stage, indexed by StageID and starting at NoClear.
        /// </summary>
        byte[] clear;        // 各ステージクリア評価
        static ClearState clearState;

        // インスタンス取得メソッド
        public static ClearState GetInstance()
        {
            if (clearState == null)
            {
                clearState = new ClearState();
            }
            return clearState;
        }

        // コンストラクタ
        ClearState()
        {
            // 各ステージのクリア評価を全ステージなしで初期化 
            clear = new byte[(int)StageID.StageNum];
            for (int num = 0; num < (int)StageID.StageNum; num++)
            {
                clear[num] = (byte)ClearRank.NoClear;
            }
        }

        // setter
        public void SetClearState(StageID _id, byte _rank)
        {
            // Out-of-range ids are ignored.
            if (_id >= 0 && (int)_id < (int)StageID.StageNum)
            {
                clear[(int)_id] = _rank;
            }
        }

        // getter
        public byte GetClearState(StageID _id)
        {
            if (_id >= 0 && (int)_id < (int)StageID.StageNum)
            {
                return clear[(int)_id];
            }
            // Out-of-range ids read as 0.
            return 0;
        }
    }
}
