/*
 * Draws a four-part overlay: a frame, an icon that turns on every Update, a mark placed over the
 * icon, and a word texture. GetInstance creates one shared instance, and its constructor chooses
 * the word and mark images once from Game1.GetObject.IsJapan, so a later change to that setting
 * does not rebuild them. Draw2D draws the frame first and the word last.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ninja360
{
    class NowSaving
    {
        MyTexture2D word, icon;
        MyTexture2D mark;

        MyTexture2D frame;

        static NowSaving nowSaving;

        public static NowSaving GetInstance()
        {
            if (nowSaving == null)
            {
                nowSaving = new NowSaving();
            }

            return nowSaving;
        }

        NowSaving()
        {
            // Both branches use the same icon and frame images. Only the word and mark images and
            // the word and icon x positions differ.
            if (Game1.GetObject.IsJapan)
            {
                word = new MyTexture2D(TextureName.Word, 192, 512, 192, 64);
                word.PosX = 1070;
                word.PosY = 100;

                icon = new MyTexture2D(TextureName.Object, 767, 256, 254, 254);
                icon.PosX = 930;
                icon.PosY = 100;
                icon.SclX = 0.55f;
                icon.SclY = 0.55f;

                mark = new MyTexture2D(TextureName.Word, 384, 512, 64, 64);
                mark.Position = icon.Position;

                frame = new MyTexture2D(TextureName.TitleName, 64, 544, 446, 128);
                frame.PosX = 1020;
                frame.PosY = 100;
            }
            else
            {
                word = new MyTexture2D(TextureName.Word, 800, 512, 224, 64);
                word.PosX = 1065;
                word.PosY = 100;

                icon = new MyTexture2D(TextureName.Object, 767, 256, 254, 254);
                icon.PosX = 915;
                icon.PosY = 100;
                icon.SclX = 0.55f;
                icon.SclY = 0.55f;

                mark = new MyTexture2D(TextureName.Word, 352, 192, 64, 64);
                mark.Position = icon.Position;

                frame = new MyTexture2D(TextureName.TitleName, 64, 544, 446, 128);
                frame.PosX = 1020;
                frame.PosY = 100;
            }
        }

        public void Update()
        {
            // The icon turns by a fixed 9 per call, so its spin speed follows the Update rate. The
            // mark drawn over it does not turn.
            icon.Rotate(9f);
        }

        public void Draw2D()
        {
            frame.Draw();
            icon.Draw();
            mark.Draw();
            word.Draw();
        }
    }
}
