/*
 * Abstract base for textured billboard objects that move on their own each frame. Subclasses
 * supply two update forms that return a bool; Toki returns true once it leaves its square area.
 * Rendering draws the object's model with lighting off. It turns the model about Z by RotZ before
 * applying the billboard's own matrix. It takes view and projection from the camera, or uses a
 * fixed fallback view when no camera object exists.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// <summary>
    /// 遊びのブロック作成用クラス
    /// </summary>
    abstract class AsobiBase : Billboard
    {
        /// <summary>
        /// Frame counter that subclasses use for timing. Toki counts it up to 5 to advance its
        /// texture frame. As a byte it would wrap after 255.
        /// </summary>
        protected byte useTime;

        /// <summary>
        /// 更新（回転値変更）
        /// </summary>
        abstract public bool Update(float _angle);

        /// <summary>
        /// 更新（回転させない）
        /// </summary>
        abstract public bool UpdateNoRotate(float _addAngleRadian);

        /// <summary>
        /// Toki uses this before its no-rotate updates to turn its spawn position and direction by
        /// the slope angle.
        /// </summary>
        abstract public void SettingNoRotate();

        public AsobiBase(TextureName _name)
            : base(_name)
        {

            // White tint leaves the texture colours unchanged in DiffuseColor.
            this.ModelColor = new Vector3(1, 1, 1);
            this.scale.Z = 1;
            // Zero Z direction keeps movement in the XY plane.
            this.direction.Z = 0f;
        }

        //オーバーライド
        public override void Rendering()
        {
           
            Model model = ModelManage.GetInstance().GetModel(this.UseModel);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // BasicEffectの基本パラメータを更新
                    BasicEffect basicEffect = (BasicEffect)effect;
                    // The cast throws if a mesh carries an effect other than BasicEffect.
                    basicEffect.LightingEnabled = false;
                    basicEffect.PreferPerPixelLighting = false;
                    // XNA uses row vectors, so the Z spin (RotZ is in degrees) applies before
                    // ComputeMatrixA's transform.
                    basicEffect.World = Matrix.CreateRotationZ(MathHelper.ToRadians(this.RotZ))* this.ComputeMatrixA();
                    basicEffect.DiffuseColor = ModelColor;
                    basicEffect.Alpha = Alpha;
                    basicEffect.TextureEnabled = true;

                    basicEffect.Texture = TextureManage.GetObject().GetTexture((TextureName)this.useTexture);

                    Camera camera = Camera.GetObject();
                    // Without a camera object, a fixed view looking at the origin from (0, 200,
                    // 500) and a 45° projection are used.
                    if (camera == null)
                    {
                        basicEffect.View = Matrix.CreateLookAt(new Vector3(0.0f, 200f, 500.0f), Vector3.Zero, Vector3.Up);
                        basicEffect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f),
                            (float)WindowSize.Width / (float)WindowSize.Height, 10.0f, 10000.0f);
                    }
                    else
                    {

                        basicEffect.View = camera.ViewMartix;
                        basicEffect.Projection = camera.ProjectionMatrix;
                    }

                }
                // Drawn only after every effect of the mesh has been configured.
                mesh.Draw();
            }
          
        }

        


    }
}
