/*
 * Rakkasan is a MyModel built on ModelName.Chara2 whose Rendering sets up each BasicEffect by hand
 * before every mesh is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Ninja360
{
    class Rakkasan : MyModel
    {
        public Rakkasan()
            : base(ModelName.Chara2)
        {
            
        }

        /// <summary>
        /// Draws every mesh with fixed dim grey lighting and this object's alpha, using the world
        /// matrix passed in after each mesh's bone transform.
        /// </summary>
        public override void Rendering(Microsoft.Xna.Framework.Matrix _matWorld)
        {
            // The model comes from the shared ModelManage, looked up by this object's UseModel.
            Model model = ModelManage.GetObject().GetModel(this.UseModel);

            // One absolute matrix per bone, so each mesh can look up its parent bone's transform
            // by index.
            Matrix[] transforms = new Matrix[model.Bones.Count];
            // 僉儍儔娭學傪渃傪傓愝掕傪峴偆乮僕儎儕側傜僋僕儍儔娭學傪尒傠増傗傢傠偒乯
            model.CopyAbsoluteBoneTransformsTo(transforms);
            // 昤夋張棟
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The foreach casts each effect to BasicEffect, so a mesh using any other effect
                // type throws InvalidCastException.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.LightingEnabled = true; // 揋塸偐傜偺岠壥傪桳岠偵偡傞
                    // EnableDefaultLighting turns on three directional lights, which are all
                    // pointed along Vector3.Forward below.
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;

                    // Bone transform first, then the world matrix, so the mesh is placed within
                    // the model before the model is placed in the world.
                    effect.World = transforms[mesh.ParentBone.Index] * _matWorld;

                    // 楍嫲弍朄偺愝掕
                    effect.DiffuseColor = new Vector3(0.35f, 0.35f, 0.35f);
                    effect.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);

                    effect.EmissiveColor = new Vector3(0.0f, 0.0f, 0.0f);

                    effect.Alpha = this.Alpha;

                    effect.DirectionalLight0.Direction = Vector3.Forward;
                    effect.DirectionalLight1.Direction = Vector3.Forward;
                    effect.DirectionalLight2.Direction = Vector3.Forward;

                    // Without a camera, identity view and projection let the draw still go ahead.
                    if (Camera.GetObject() == null)
                    {
                        effect.View = Matrix.Identity;
                        effect.Projection = Matrix.Identity;
                    }
                    else
                    {
                        effect.View = Camera.GetObject().ViewMartix;
                        effect.Projection = Camera.GetObject().ProjectionMatrix;
                    }

                }
                
                mesh.Draw();

            }
        }
        
    }
}
