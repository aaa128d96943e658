/*
 * Builds one ordinary part from an id by choosing the model that is drawn and the model used for
 * collision, plus a few flags and lighting values. Update then moves the part according to its
 * action type. The constructor only assigns inherited members. Update records the previous
 * position and then spins, sways or turns the part. Draw2 draws ordinary parts with an icon
 * texture in place of their own and restores the real textures afterwards, while item and IsOut
 * parts keep theirs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    /// <summary>
    /// 通常パーツのクラスです。
    /// </summary>
    class PartsNormal : PartsBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PartsNormal(PartsNormalID _id)
            : base(ModelName.Tansu1)
        {            
            // Every part starts as neither item nor IsOut. Only the Toge ids below set IsOut, and
            // only Item1 sets IsItem.
            IsItem = false;
            IsOut = false;

            // Each case pairs UseModel, the model drawn, with colModel, the model used for
            // collision. An id with no case here keeps whatever the base constructor set when
            // given Tansu1.
            switch (_id)
            {
                case PartsNormalID.Chochin:
                    UseModel = ModelName.Chochin;
                    colModel = ModelName.Chochin1_Collision;
                    break;

                case PartsNormalID.Dai1:
                    UseModel = ModelName.Dai1;
                    colModel = ModelName.Dai1_Collision;
                    break;

                case PartsNormalID.Daruma:
                    UseModel = ModelName.Daruma;
                    colModel = ModelName.Daruma_Collision;
                    break;

                // Husuma, Kabe and Shoji parts use the drawn model itself as their collision
                // model.
                case PartsNormalID.Husuma1:
                    UseModel = ModelName.Husuma1;
                    colModel = ModelName.Husuma1;
                    break;

                case PartsNormalID.Husuma2:
                    UseModel = ModelName.Husuma2;
                    colModel = ModelName.Husuma2;
                    break;

                case PartsNormalID.Husuma3:
                    UseModel = ModelName.Husuma3;
                    colModel = ModelName.Husuma3;
                    break;

                case PartsNormalID.Hyotan:
                    UseModel = ModelName.Hyotan;
                    colModel = ModelName.Hyotan_Collision;
                    break;

                case PartsNormalID.Ishitoro:
                    UseModel = ModelName.Ishitoro;
                    colModel = ModelName.Ishitoro_Collision;
                    break;

                case PartsNormalID.Ita1:
                    UseModel = ModelName.Ita1;
                    colModel = ModelName.Ita1_Collision;
                    break;

                case PartsNormalID.Ita2:
                    UseModel = ModelName.Ita2;
                    colModel = ModelName.Ita2_Collision;
                    break;

                case PartsNormalID.Ita3:
                    UseModel = ModelName.Ita3;
                    colModel = ModelName.Ita3_Collision;
                    break;

                case PartsNormalID.Ita4:
                    UseModel = ModelName.Ita4;
                    colModel = ModelName.Ita4_Collision;
                    break;

                case PartsNormalID.Ita5:
                    UseModel = ModelName.Ita5;
                    colModel = ModelName.Ita5_Collision;
                    break;

                case PartsNormalID.Ita6:
                    UseModel = ModelName.Ita6;
                    colModel = ModelName.Ita6_Collision;
                    break;

                case PartsNormalID.Ita7:
                    UseModel = ModelName.Ita7;
                    colModel = ModelName.Ita7_Collision;
                    break;

                case PartsNormalID.Ita9:
                    UseModel = ModelName.Ita9;
                    colModel = ModelName.Ita9_Collision;
                    break;

                case PartsNormalID.Ita10:
                    UseModel = ModelName.Ita10;
                    colModel = ModelName.Ita10_Collision;
                    break;

                case PartsNormalID.ItaS1:
                    UseModel = ModelName.Ita_s1;
                    colModel = ModelName.Ita_s1_Collision;
                    break;

                case PartsNormalID.ItaS2:
                    UseModel = ModelName.Ita_s2;
                    colModel = ModelName.Ita_s2_Collision;
                    break;

                case PartsNormalID.ItaS3:
                    UseModel = ModelName.Ita_s3;
                    colModel = ModelName.Ita_s3_Collision;
                    break;

                case PartsNormalID.ItaS4:
                    UseModel = ModelName.Ita_s4;
                    colModel = ModelName.Ita_s4_Collision;
                    break;

                case PartsNormalID.ItaS5:
                    UseModel = ModelName.Ita_s5;
                    colModel = ModelName.Ita_s5_Collision;
                    break;

                case PartsNormalID.ItaS6:
                    UseModel = ModelName.Ita_s6;
                    colModel = ModelName.Ita_s6_Collision;
                    break;

                case PartsNormalID.ItaS7:
                    UseModel = ModelName.Ita_s7;
                    colModel = ModelName.Ita_s7_Collision;
                    break;

                case PartsNormalID.Kabe1:
                    UseModel = ModelName.Kabe1;
                    colModel = ModelName.Kabe1;
                    break;

                case PartsNormalID.Kabe2:
                    UseModel = ModelName.Kabe2;
                    colModel = ModelName.Kabe2;
                    break;

                case PartsNormalID.Kaiten1:
                    UseModel = ModelName.Kaiten1;
                    colModel = ModelName.Kaiten1_Collision;
                    break;

                case PartsNormalID.Kaiten2:
                    UseModel = ModelName.Kaiten2;
                    colModel = ModelName.Kaiten2_Collision;
                    break;

                case PartsNormalID.Kaiten3:
                    UseModel = ModelName.Kaiten3;
                    colModel = ModelName.Kaiten3_Collision;
                    break;

                case PartsNormalID.Kaiten4:
                    UseModel = ModelName.Kaiten4;
                    colModel = ModelName.Kaiten4_Collision;
                    break;

                case PartsNormalID.Kaiten5:
                    UseModel = ModelName.Kaiten5;
                    colModel = ModelName.Kaiten5_Collision;
                    break;

                case PartsNormalID.Komedawara:
                    UseModel = ModelName.Komedawara;
                    colModel = ModelName.Komedawara_Collision;
                    break;

                case PartsNormalID.Kumiawase1:
                    UseModel = ModelName.Kumiawase1;
                    colModel = ModelName.Kumiawase1_Collision;
                    break;

                case PartsNormalID.Kumiawase2:
                    UseModel = ModelName.Kumiawase2;
                    colModel = ModelName.Kumiawase2_Collision;
                    break;

                case PartsNormalID.Kumiawase3:
                    UseModel = ModelName.Kumiawase3;
                    colModel = ModelName.Kumiawase3_Collision;
                    break;

                case PartsNormalID.Kumiawase4:
                    UseModel = ModelName.Kumiawase4;
                    colModel = ModelName.Kumiawase4_Collision;
                    break;

                case PartsNormalID.Kumiawase5:
                    UseModel = ModelName.Kumiawase5;
                    colModel = ModelName.Kumiawase5_Collision;
                    break;

                // The six Mari variants share one collision model and get a SpecularPower of
                // 1000000, which Draw2 hands to the effect. With so high a specular exponent, the
                // highlight shrinks to a tiny spot.
                case PartsNormalID.Mari1:
                    UseModel = ModelName.Mari1;
                    colModel = ModelName.Mari_Collision;
                    SpecularPower = 1000000;
                    break;

                case PartsNormalID.Mari2:
                    UseModel = ModelName.Mari2;
                    colModel = ModelName.Mari_Collision;
                    SpecularPower = 1000000;
                    break;

                case PartsNormalID.Mari3:
                    UseModel = ModelName.Mari3;
                    colModel = ModelName.Mari_Collision;
                    SpecularPower = 1000000;
                    break;

                case PartsNormalID.Mari4:
                    UseModel = ModelName.Mari4;
                    colModel = ModelName.Mari_Collision;
                    SpecularPower = 1000000;
                    break;

                case PartsNormalID.Mari5:
                    UseModel = ModelName.Mari5;
                    colModel = ModelName.Mari_Collision;
                    SpecularPower = 1000000;
                    break;

                case PartsNormalID.Mari6:
                    UseModel = ModelName.Mari6;
                    colModel = ModelName.Mari_Collision;
                    SpecularPower = 1000000;
                    break;

                case PartsNormalID.Shoji1:
                    UseModel = ModelName.Shoji1;
                    colModel = ModelName.Shoji1;
                    break;

                case PartsNormalID.Shoji2:
                    UseModel = ModelName.Shoji2;
                    colModel = ModelName.Shoji2;

                    break;

                case PartsNormalID.Shoji3:
                    UseModel = ModelName.Shoji3;
                    colModel = ModelName.Shoji3;
                    break;

                case PartsNormalID.Shoji4:
                    UseModel = ModelName.Shoji4;
                    colModel = ModelName.Shoji4;
                    break;

                case PartsNormalID.Star:
                    UseModel = ModelName.Star;
                    colModel = ModelName.Star_Collision;
                    break;

                case PartsNormalID.Taiko:
                    UseModel = ModelName.Taiko;
                    colModel = ModelName.Taiko_Collision;
                    break;

                case PartsNormalID.Tansu1:
                    UseModel = ModelName.Tansu1;
                    colModel = ModelName.Tansu1_Collision;
                    break;

                case PartsNormalID.Tansu2:
                    UseModel = ModelName.Tansu2;
                    colModel = ModelName.Tansu2_Collision;
                    break;

                case PartsNormalID.Tansu3:
                    UseModel = ModelName.Tansu3;
                    colModel = ModelName.Tansu3_Collision;
                    break;

                case PartsNormalID.Tansu4:
                    UseModel = ModelName.Tansu4;
                    colModel = ModelName.Tansu4_Collision;
                    break;

                case PartsNormalID.Tansu5:
                    UseModel = ModelName.Tansu5;
                    colModel = ModelName.Tansu5_Collision;
                    break;

                case PartsNormalID.Tatami:
                    UseModel = ModelName.Tatami;
                    colModel = ModelName.Tatami_Collision;
                    break;

                // Every Toge part gets SpecularPower 100 and IsOut true. Being IsOut also makes
                // Draw2 leave its own textures in place instead of swapping in the icon.
                case PartsNormalID.TogeIta1:
                    UseModel = ModelName.TogeIta1;
                    colModel = ModelName.TogeIta1_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeIta2:
                    UseModel = ModelName.TogeIta2;
                    colModel = ModelName.TogeIta2_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeIta3:
                    UseModel = ModelName.TogeIta3;
                    colModel = ModelName.TogeIta3_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeIta4:
                    UseModel = ModelName.TogeIta4;
                    colModel = ModelName.TogeIta4_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeIta5:
                    UseModel = ModelName.TogeIta5;
                    colModel = ModelName.TogeIta5_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeIta6:
                    UseModel = ModelName.TogeIta6;
                    colModel = ModelName.TogeIta6_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten1:
                    UseModel = ModelName.TogeKaiten1;
                    colModel = ModelName.TogeKaiten1_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten2:
                    UseModel = ModelName.TogeKaiten2;
                    colModel = ModelName.TogeKaiten2_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten3:
                    UseModel = ModelName.TogeKaiten3;
                    colModel = ModelName.TogeKaiten3_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten4:
                    UseModel = ModelName.TogeKaiten4;
                    colModel = ModelName.TogeKaiten4_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten5:
                    UseModel = ModelName.TogeKaiten5;
                    colModel = ModelName.TogeKaiten5_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten6:
                    UseModel = ModelName.TogeKaiten6;
                    colModel = ModelName.TogeKaiten6_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeKaiten7:
                    UseModel = ModelName.TogeKaiten7;
                    colModel = ModelName.TogeKaiten7_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.TogeMaru1:
                    UseModel = ModelName.TogeMaru1;
                    colModel = ModelName.TogeMaru1_Collision;
                    SpecularPower = 100;
                    IsOut = true;
                    break;

                case PartsNormalID.U1:
                    UseModel = ModelName.U1;
                    colModel = ModelName.U1_Collision;
                    break;

                case PartsNormalID.U2:
                    UseModel = ModelName.U2;
                    colModel = ModelName.U2_Collision;
                    break;

                case PartsNormalID.U3:
                    UseModel = ModelName.U3;
                    colModel = ModelName.U3_Collision;
                    break;

                case PartsNormalID.Ita11:
                    UseModel = ModelName.Ita11;
                    colModel = ModelName.Ita11_Collision;
                    break;

                case PartsNormalID.Ita12:
                    UseModel = ModelName.Ita12;
                    colModel = ModelName.Ita12_Collision;
                    break;

                case PartsNormalID.Maru1:
                    UseModel = ModelName.Maru1;
                    colModel = ModelName.Maru1_Collision;
                    break;

                case PartsNormalID.Maru2:
                    UseModel = ModelName.Maru2;
                    colModel = ModelName.Maru2_Collision;
                    break;

                case PartsNormalID.Tansu6:
                    UseModel = ModelName.Tansu6;
                    colModel = ModelName.Tansu6_Collision;
                    break;

                // Item1 draws its own model but collides with the Tansu1 collision model and is
                // colored white through ModelColor. It is the only item id, so Draw2 never swaps
                // its textures.
                case PartsNormalID.Item1:
                    UseModel = ModelName.Item1;
                    colModel = ModelName.Tansu1_Collision;
                    ModelColor = new Vector3(1, 1, 1);
                    IsItem = true;
                    break;

                case PartsNormalID.Ita13:
                    UseModel = ModelName.Ita13;
                    colModel = ModelName.Ita13_Collision;
                    break;

                case PartsNormalID.Ita14:
                    UseModel = ModelName.Ita14;
                    colModel = ModelName.Ita14_Collision;
                    break;

                case PartsNormalID.Ita15:
                    UseModel = ModelName.Ita15;
                    colModel = ModelName.Ita15_Collision;
                    break;

                case PartsNormalID.U1_half:
                    UseModel = ModelName.U1h;
                    colModel = ModelName.U1h_Collision;
                    break;

                case PartsNormalID.U2_half:
                    UseModel = ModelName.U2h;
                    colModel = ModelName.U2h_Collision;
                    break;

                case PartsNormalID.U3_half:
                    UseModel = ModelName.U3h;
                    colModel = ModelName.U3h_Collision;
                    break;

                case PartsNormalID.Tansu7:
                    UseModel = ModelName.Tansu7;
                    colModel = ModelName.Tansu7_Collision;
                    break;

                case PartsNormalID.Tansu8:
                    UseModel = ModelName.Tansu8;
                    colModel = ModelName.Tansu8_Collision;
                    break;

                // CheckPoint likewise borrows the Tansu1 collision model while drawing its own
                // model.
                case PartsNormalID.CheckPoint:
                    UseModel = ModelName.CheckPoint;
                    colModel = ModelName.Tansu1_Collision;
                    break;
            }
        }

        /// <summary>
        /// 更新処理関数です。
        /// </summary>
        public override void Update()
        {
            // The position from before this call's movement is kept in lastPos. It must be stored
            // before the switch changes position, or both would hold the new value.
            lastPos = position;

            //種類によって行動は変わります。
            switch (type)
            {
                // Rotate parts turn about Z by rotSpeed each call. RotZ is treated as degrees, as
                // the Move case shows by passing it to ToRadians.
                case PartsActionType.Rotate:
                    RotZ += rotSpeed;
                    break;

                case PartsActionType.Move:
                    // timeCount advances one degree per call and wraps from 360 back to 0, so it
                    // stays within 0 to 359.
                    timeCount++;
                    if (timeCount >= 360)
                    {
                        timeCount -= 360;
                    }

                    // The step is the cosine of timeCount degrees times moveSpeed, so the speed
                    // swings forward and back. With moveSpeed 1 and timeCount starting at 0, the
                    // offset after 90 calls is about 56.8 units. Any 360 consecutive calls sum to
                    // zero, bringing the part back to where that cycle started.
                    double angle = System.Math.PI / 180 * timeCount;
                    angle = System.Math.Cos(angle) * moveSpeed;

                    // The axis of motion is local +X turned by RotZ, so at RotZ 90 the part slides
                    // along +Y. TransformNormal ignores translation, so only the rotation applies.
                    Vector3 direction = Vector3.TransformNormal(new Vector3(1, 0, 0),
                        Matrix.CreateRotationZ(MathHelper.ToRadians(RotZ)));

                    // The offset is added to the current position, so the sway is relative to
                    // where the part already is. A single call moves it at most moveSpeed units.
                    position += direction * (float)angle;

                    break;

                case PartsActionType.Item:
                    // Item parts turn about Y, with RotY dropping by 3 each call.
                    RotY -= 3;
                    break;

                // Any other action type leaves position and rotation unchanged, although lastPos
                // was still refreshed above.
                default:
                    break;
            }
        }

        /// <summary>
        /// 描画処理関数です。
        /// こいつがPartsBaseから受け継いだ場合の描画になっています。
        /// こいつから縮尺付きの描画関数が呼ばれるようになっています。
        /// </summary>
        public override void Draw()
        {
            // Hands drawing to the Draw(bool) overload with false.
            Draw(false);
        }

        public override void Draw2()
        {
            // Draws the mesh with every texture replaced by the Icon texture, then restores the
            // original textures.
            Model myModel = ModelManage.GetObject().GetModel(UseModel);

            // The absolute bone transforms place each mesh relative to the model root. Each one is
            // combined with ComputeMatrix() further down to give that mesh's world matrix.
            Matrix[] transforms = new Matrix[myModel.Bones.Count];
            myModel.CopyAbsoluteBoneTransformsTo(transforms);
            
            // i indexes texBuff within the current mesh. It is set back to 0 after each mesh is
            // drawn.
            int i = 0;
            Texture2D[] texBuff;
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                // One slot per effect of this mesh holds the original texture while the icon
                // texture is in use.
                texBuff = new Texture2D[mesh.Effects.Count];
                // Every effect must be a BasicEffect, because each is cast to one; any other kind
                // makes the cast throw InvalidCastException.
                foreach (Effect effect in mesh.Effects)
                {
                    //何を描画するかを設定する。
                    BasicEffect myEffect = (BasicEffect)effect;
                    // Default lighting with per-pixel shading is switched on for every effect,
                    // whether or not the part is an item.
                    myEffect.LightingEnabled = true; // ライティングの有無
                    myEffect.EnableDefaultLighting();
                    myEffect.PreferPerPixelLighting = true;
                    myEffect.World = transforms[mesh.ParentBone.Index] * ComputeMatrix();
                    // Only ordinary parts, those neither item nor IsOut, have their texture saved
                    // and replaced by the Icon texture.
                    if (!IsItem&&!IsOut)
                    {
                        texBuff[i] = myEffect.Texture;
                        myEffect.Texture = TextureManage.GetObject().GetTexture(TextureName.Icon);
                        i++;
                    }
                    // The material values are rewritten on every call, so settings left on the
                    // shared effects by an earlier draw do not carry over into this one.
                    myEffect.DiffuseColor = ModelColor; // 材質の拡散色
                    myEffect.AmbientLightColor = new Vector3(0.68f, 0.68f, 0.68f); // 材質の環境色
                    myEffect.EmissiveColor = new Vector3(0, 0, 0); // 材質の自己発光色
                    myEffect.SpecularColor = new Vector3(1, 1, 1); // 材質の反射色
                    myEffect.SpecularPower = SpecularPower;
                    myEffect.Alpha = Alpha;
                    // When there is no camera object, view and projection fall back to identity
                    // matrices.
                    if (Camera.GetObject() == null)
                    {
                        myEffect.View = Matrix.Identity;
                        myEffect.Projection = Matrix.Identity;
                    }
                    else
                    {
                        myEffect.View = Camera.GetObject().ViewMartix;
                        myEffect.Projection = Camera.GetObject().ProjectionMatrix;
                    }
                }

                // The mesh is drawn with the settings just made, so the texture swap must come
                // before this call and the restore after it.
                mesh.Draw();
                
                // i is reset before the check so the next mesh starts at slot 0 whether or not
                // textures were swapped.
                i = 0;
                if (!IsItem&&!IsOut)
                {
                    // Effects are visited in the same order as in the setup loop, so texBuff[i]
                    // gives each effect back its own texture. Without this, the Icon texture would
                    // stay set on these effects after Draw2 returns.
                    foreach (Effect effect in mesh.Effects)
                    {
                        //何を描画するかを設定する。
                        BasicEffect myEffect = (BasicEffect)effect;
                        myEffect.Texture = texBuff[i];
                        i++;
                    }
                }
            }
        }
    }
}
