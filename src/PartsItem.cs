using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Graphics.PackedVector;

using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Content;

using Xclna.Xna.Animation;

namespace Ninja360
{
    // ▼背景の宝箱クラス -------------------------------------------------------------
    class PartsItem : PartsBase
    {
        public PartsItem()
            : base(ModelName.Item1)
        {
            // Spins in place each frame and is flagged as an item for collision handling.
            IsOut = false;

            UseModel = ModelName.Item1;
            // Collision uses a separate model from the one that is drawn.
            colModel = ModelName.Tansu1_Collision;
            ModelColor = new Vector3(1f, 1f, 1f);

            IsItem = true;
        }

        public override void Update()
        {
            lastPos = position;

            // Turns 3 degrees per frame, a full turn every 120 frames.
            RotY -= 3f;
        }

        public override void Draw()
        {
            Draw(false);
        }

        /// <summary>
        /// Sets every effect on every mesh each frame, because BasicEffect state is shared by
        /// anything else that draws this model.
        /// </summary>
        public override void Draw2()
        {
            Model mod = ModelManage.GetObject().GetModel(UseModel);

            // アルファ値を考慮した描画。
            Matrix[] transforms = new Matrix[mod.Bones.Count];
            mod.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in mod.Meshes)
            {
                int cnt = mesh.Effects.Count;

                foreach (Effect effect in mesh.Effects)
                {
                    // The cast assumes the model was built with BasicEffect. Any other effect type
                    // throws here.
                    BasicEffect be = (BasicEffect)effect;

                    be.LightingEnabled = true;
                    be.EnableDefaultLighting();
                    be.PreferPerPixelLighting = true;
                    be.World = transforms[mesh.ParentBone.Index] * ComputeMatrix();

                    be.DiffuseColor = ModelColor;
                    be.AmbientLightColor = new Vector3(0.68f, 0.68f, 0.68f);
                    be.EmissiveColor = new Vector3(0f, 0f, 0f);
                    be.SpecularColor = new Vector3(1f, 1f, 1f);
                    be.SpecularPower = SpecularPower;
                    be.Alpha = Alpha;

                    // Without a camera, identity view and projection keep the draw from failing
                    // before a camera exists.
                    if (Camera.GetObject() == null)
                    {
                        be.View = Matrix.Identity;
                        be.Projection = Matrix.Identity;
                    }
                    else
                    {
                        be.View = Camera.GetObject().ViewMartix;
                        be.Projection = Camera.GetObject().ProjectionMatrix;
                    }
                }
                // Must come after all of this mesh's effects are configured.
                mesh.Draw();
            }
        }
    }
}
