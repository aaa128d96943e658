/*
 * Wraps one sprite drawn with the game's shared SpriteBatch. It keeps a source rectangle within a
 * texture, a position, a scale, a rotation in degrees, an alpha and the texture's TextureName
 * stored as a byte. Move, Rotate and Scaling add to the current values. The Draw methods look up
 * the texture in TextureManage on every call and use the rectangle's centre as the origin, so the
 * sprite turns and scales about its middle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    class MyTexture2D
    {
        Rectangle rectangle;
        Vector2 position;
        Vector2 scale;
        float rotation;

        /// <summary>
        /// Kept within 0 to 255 by the Alpha setter.
        /// </summary>
        short alpha;
        /// <summary>
        /// The constructor stores this directly, without the range check that UseTexture applies.
        /// </summary>
        byte textureNumber;


        public MyTexture2D(TextureName _name, int _x, int _y, int _width, int _height)
        {
            //初期化処理
            Position = Vector2.Zero;
            Rotation = 0;
            Scale = Vector2.One;
            Alpha = 255;

            //サイズだけは納得いくまで調整
            Rectangle = new Rectangle(_x, _y, _width, _height);

            //テクスチャ番号代入
            textureNumber = (byte)_name;
        }


        public void Move(Vector2 _volume)
        {
            Position += _volume;
        }

        public void Move(float _x, float _y)
        {
            PosX += _x;
            PosY += _y;
        }


        /// <summary>
        /// Goes through the Rotation setter, so the setter wraps the sum.
        /// </summary>
        public void Rotate(float _volume)
        {
            Rotation += _volume;
        }


        /// <summary>
        /// Adds rather than multiplies: Scaling(0.5f, 0.5f) on a scale of 1 gives 1.5, and a
        /// negative volume can take the scale to zero or below.
        /// </summary>
        public void Scaling(Vector2 _volume)
        {
            scale += _volume;
        }

        public void Scaling(float _x, float _y)
        {
            scale.X += _x;
            scale.Y += _y;
        }


        public void Draw()
        {
            // Rotation is kept in degrees and converted to radians only here; layer depth is 0 for
            // every draw.
            Game1.GetObject.SpriteBatch.Draw(TextureManage.GetObject().GetTexture((TextureName)textureNumber),
                              Position,
                              Rectangle,
                     new Color(255, 255, 255, Alpha),
                              MathHelper.ToRadians(Rotation),
                              CenterPosition,
                              Scale,
                              SpriteEffects.None,
                              0);
        }

        /// <summary>
        /// Same as Draw, but mirrored horizontally.
        /// </summary>
        public void DrawRX()
        {
            Game1.GetObject.SpriteBatch.Draw(TextureManage.GetObject().GetTexture((TextureName)textureNumber),
                              Position,
                              Rectangle,
                     new Color(255, 255, 255, Alpha),
                              MathHelper.ToRadians(Rotation),
                              CenterPosition,
                              Scale,
                              SpriteEffects.FlipHorizontally,
                              0);
        }

        /// <summary>
        /// Same as Draw, but mirrored vertically.
        /// </summary>
        public void DrawVX()
        {
            Game1.GetObject.SpriteBatch.Draw(TextureManage.GetObject().GetTexture((TextureName)textureNumber),
                              Position,
                              Rectangle,
                     new Color(255, 255, 255, Alpha),
                              MathHelper.ToRadians(Rotation),
                              CenterPosition,
                              Scale,
                              SpriteEffects.FlipVertically,
                              0);
        }


        /// <summary>
        /// Tints with the given colour, whose components are read as floats from 0 to 1, while
        /// alpha is scaled down from its 0 to 255 range.
        /// </summary>
        public void Draw(Vector3 _color)
        {
            Game1.GetObject.SpriteBatch.Draw(TextureManage.GetObject().GetTexture((TextureName)textureNumber),
                              Position,
                              Rectangle,
                              new Color(_color.X, _color.Y, _color.Z, alpha / 255f),
                              MathHelper.ToRadians(Rotation),
                              CenterPosition,
                              Scale,
                              SpriteEffects.None,
                              0);
        }



        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector2 CenterPosition
        {
            // Half the source rectangle, before scaling: a 64 by 32 rectangle gives (32, 16).
            get { return new Vector2((Rectangle.Width * 0.5f), (Rectangle.Height * 0.5f)); }
        }
        public float PosX
        {
            get { return position.X; }
            set { position.X = value; }
        }
        public float PosY
        {
            get { return position.Y; }
            set { position.Y = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set
            {
                rotation = value;
                // Wraps by one turn only: -30 becomes 330 and 370 becomes 10, while exactly 360 is
                // kept as is.
                if (rotation < 0)
                    rotation += 360f;
                else if (rotation > 360f)
                    rotation -= 360f;
            }
        }

        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        public float SclX
        {
            get { return scale.X; }
            set { scale.X = value; }
        }
        public float SclY
        {
            get { return scale.Y; }
            set { scale.Y = value; }
        }


        public Rectangle Rectangle
        {
            get { return rectangle; }
            set { rectangle = value; }
        }
        public int StartX
        {
            get { return rectangle.X; }
            set { rectangle.X = value; }
        }
        public int StartY
        {
            get { return rectangle.Y; }
            set { rectangle.Y = value; }
        }
        public int Width
        {
            get { return rectangle.Width; }
            set { rectangle.Width = value; }
        }
        public int Height
        {
            get { return rectangle.Height; }
            set { rectangle.Height = value; }
        }

        public int Alpha
        {
            get { return alpha; }
            set
            {
                // Clamps rather than rejects: 300 is stored as 255 and -5 as 0.
                if (value < byte.MinValue)  value = byte.MinValue;
                else if (value > byte.MaxValue)  value = byte.MaxValue;

                alpha = (short)value;
            }
        }

        public TextureName UseTexture
        {
            get { return (TextureName)textureNumber; }
            // Values at or past TextureNum are ignored and the current texture is kept.
            set 
            {
                if ((byte)value < 0 || (byte)value >= (byte)TextureName.TextureNum) return;
                textureNumber = (byte)value; 
            }
        }
    }
}
