/*
 * Collects world positions during a frame, projects them to screen pixels, and for each one that
 * lands off-screen draws two sprites from the Object texture pinned near the window edge and
 * turned toward it. Callers queue positions with AddKoban, Update turns the queue into screen
 * positions in drawPos and empties it, and Draw2D reads drawPos. Update must run before Draw2D in
 * a frame for the markers to match that frame's points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    class Hint
    {
        /// <summary>
        /// World positions queued since the last Update; Update empties it after projecting.
        /// </summary>
        List<Vector3> kobanPos;
        /// <summary>
        /// Screen positions from the last Update that had queued points; Draw2D only reads it.
        /// </summary>
        List<Vector2> drawPos;

        MyTexture2D koban;

        static Hint hint;

        public static Hint GetInstance()
        {
            if (hint == null)
            {
                hint = new Hint();
            }
            return hint;
        }
        private Hint()
        {
            kobanPos = new List<Vector3>();
            kobanPos.Clear();
            drawPos = new List<Vector2>();
            drawPos.Clear();
        }
        public void Reset()
        {
            kobanPos.Clear();
            drawPos.Clear();
        }
        public void AddKoban( Vector3 _pos )
        {
            kobanPos.Add(_pos);
        }
        /// <summary>
        /// With nothing queued, drawPos is left as is, so Draw2D keeps drawing the last frame's
        /// markers until Reset clears both lists.
        /// </summary>
        public void Update()
        {
            if (kobanPos.Count > 0)
            {
                GameCamera cam = GameCamera.GetInstance();

                Vector3[] v = kobanPos.ToArray();
                drawPos.Clear();
                for (int i = 0; i < v.Length; i++)
                {
                    // Project uses the device's current viewport, so the result depends on what
                    // MultiScreen.SetScreen last set; the depth in Z is dropped.
                    v[i] = Game1.GetObject.GraphicsDevice.Viewport.Project(v[i], cam.ProjectionMatrix, cam.ViewMartix, Matrix.Identity);
                    drawPos.Add( new Vector2( v[i].X, v[i].Y ) );
                }
                kobanPos.Clear();
            }
        }
        public void Draw2D()
        {
            if (drawPos.Count > 0)
            {
                MyTexture2D koban = new MyTexture2D(TextureName.Object, 544, 32, 192, 192);
                MyTexture2D yazi = new MyTexture2D(TextureName.Object, 768, 0, 256, 256);
                koban.SclX = 0.5f;
                koban.SclY = 0.5f;
                yazi.Scale = koban.Scale;
                float rot = 0.0f;
                bool clippingFlag = false;
                Vector2 tempPos = Vector2.Zero;
                for (int i = 0; i < drawPos.Count; i++)
                {
                    // Only points outside the window on at least one axis are drawn; on-screen
                    // points draw nothing.
                    clippingFlag = false;
                    koban.PosX = yazi.PosX = drawPos[i].X;
                    koban.PosY = yazi.PosY = drawPos[i].Y;
                    //小判のX座標をクリッピングする
                    if (drawPos[i].X < 0)
                    {
                        koban.PosX = yazi.PosX = 62.0f;
                        clippingFlag = true;
                    }
                    else if (drawPos[i].X > WindowSize.WindowWidth)
                    {
                        koban.PosX = yazi.PosX = 1218.0f;
                        clippingFlag = true;
                    }
                    //小判のY座標をクリッピングする
                    if (drawPos[i].Y < 0)
                    {
                        koban.PosY = yazi.PosY = 62.0f;
                        clippingFlag = true;
                    }
                    else if (drawPos[i].Y > WindowSize.WindowHeight)
                    {
                        koban.PosY = yazi.PosY = 658.0f;
                        clippingFlag = true;
                    }
                    // The axis that was in range still holds its raw value, so it is clamped here
                    // too; e.g. (-50, 30) becomes (62, 30), then (62, 62).
                    if (clippingFlag)
                    {
                        if (koban.PosX < 62)
                        {
                            koban.PosX = yazi.PosX = 62.0f;
                            clippingFlag = true;
                        }
                        else if (koban.PosX > 1218)
                        {
                            koban.PosX = yazi.PosX = 1218.0f;
                            clippingFlag = true;
                        }
                        if (koban.PosY < 62)
                        {
                            koban.PosY = yazi.PosY = 62.0f;
                            clippingFlag = true;
                        }
                        else if (koban.PosY > 658)
                        {
                            koban.PosY = yazi.PosY = 658.0f;
                            clippingFlag = true;
                        }
                        // Direction comes from the unclamped point relative to (640, 360): offset
                        // (100, 0) gives 90 + 90 = 180 degrees, offset (0, -100) gives 0 + 90 =
                        // 90.
                        tempPos = drawPos[i] - new Vector2(640.0f, 360.0f);
                        rot = MathHelper.ToDegrees((float)Math.Atan2(tempPos.X, -tempPos.Y)) + 90.0f;
                        yazi.Rotation = rot;
                        // yazi is drawn first, so koban lies on top.
                        yazi.Draw();
                        koban.Draw();
                    }
                }
            }
        }
    }
}
