/*
 * Draws a small totals panel: a title image and three rows, each an icon from the Object texture,
 * a mark from the Word texture and a two-digit count. Every part is a sprite cut from a shared
 * texture and placed once in the private constructor; SetNum then only moves the source X of the
 * digit sprites, and Draw2D draws whatever state they hold. One instance is shared through
 * GetInstance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Ninja360
{
    /// <summary>
    /// 僗僞乕帪偺僩乕僞儖恖悢昞帵僋儔僗
    /// </summary>
    class RankTotal
    {
        // 僞僀僩儖
        private MyTexture2D total;

        // 偙傑偺塃偺幨恀儅乕僋(嶳搒眰搒摃)
        private MyTexture2D[] koma;
        // 偙傟ぇ偵堜偗傞偲偺偐偗嶼
        private MyTexture2D[] x;

        // 儗乕僊儞僌儅乕僋偵壗抣偗嶼偡傞偐
        private MyTexture2D[] numGold;
        private MyTexture2D[] numSilver;
        private MyTexture2D[] numBronze;

        private static RankTotal rankTotal;
        public static RankTotal GetInstance()
        {
            if (rankTotal == null)
            {
                rankTotal = new RankTotal();
            }
            return rankTotal;
        }

        private RankTotal()
        {
            int i = 0;
            this.koma = new MyTexture2D[3];
            for (i = 0; i < 3; i++)
            {
                // Icons are the three 64-pixel cells at Y 224, placed at X 830 and Y 450, 490 and
                // 530, scaled to 0.6.
                this.koma[i] = new MyTexture2D(TextureName.Object, i * 64, 224, 64, 64);
                this.koma[i].PosX = 830;
                this.koma[i].PosY = 450 + i * 40;
                this.koma[i].SclX = 0.6f;
                this.koma[i].SclY = 0.6f;

            }

            this.x = new MyTexture2D[3];
            for (i = 0; i < 3; i++)
            {
                this.x[i] = new MyTexture2D(TextureName.Word, 640, 768, 64, 64);
                // Each mark sits 40 pixels right of its icon on the same row.
                this.x[i].PosX = this.koma[i].PosX + 40 ;
                this.x[i].PosY = this.koma[i].PosY;
                this.x[i].SclX = 0.4f;
                this.x[i].SclY = 0.4f;
            }
            this.numGold = new MyTexture2D[2];
            for (i = 0; i < 2; i++)
            {
                // Digit sprites read 40-pixel cells from X 540 in the Word texture, digit d at 540
                // + 40d; tens go at icon X + 70, ones at + 100.
                this.numGold[i] = new MyTexture2D(TextureName.Word, 540, 290, 40, 40);
                this.numGold[i].PosX = this.koma[0].PosX + 70 + i * 30;
                this.numGold[i].PosY = this.koma[0].PosY;
            }

            this.numSilver = new MyTexture2D[2];
            for (i = 0; i < 2; i++)
            {
                this.numSilver[i] = new MyTexture2D(TextureName.Word, 540, 290, 40, 40);
                this.numSilver[i].PosX = this.koma[1].PosX + 70 + i * 30;
                this.numSilver[i].PosY = this.koma[1].PosY;
            }

            this.numBronze = new MyTexture2D[2];
            for (i = 0; i < 2; i++)
            {
                this.numBronze[i] = new MyTexture2D(TextureName.Word, 540, 290, 40, 40);
                this.numBronze[i].PosX = this.koma[2].PosX + 70 + i * 30;
                this.numBronze[i].PosY = this.koma[2].PosY;

            }


            //僞僀僩儖
            //倶倝倢倛栚
            if (Game1.GetObject.IsJapan)
            {
                // IsJapan picks which title image is cut from the Word texture and moves its X by
                // six pixels.
                this.total = new MyTexture2D(TextureName.Word, 448, 512, 128, 64);
                this.total.PosX = 715;
                this.total.PosY = 490;
            }
            else
            {
                this.total = new MyTexture2D(TextureName.Word, 672, 512, 128, 64);
                this.total.PosX = 709;
                this.total.PosY = 490;
            }
        }


        //悽偺侾係侾侽偲偐帤楍傪愝掕偟偰偔偩偝偄
        public void SetNum(int _gold, int _silver, int _bronze)
        {
            int num = 0;

            // Tens digit; 23 gives 2, so StartX becomes 620, and its ones digit 3 gives 660.
            num = _gold / 10;
            if (num == 0)
            {
                // A zero tens digit shrinks the sprite to 1 pixel wide, so 7 shows without a
                // leading 0; the width returns to 40 once the tens digit is nonzero.
                this.numGold[0].Width = 1;
            }
            else
            {
                this.numGold[0].Width = 40;
                this.numGold[0].StartX = 540 + 40 * num;
            }

            // Only tens and ones are shown, so counts from 0 to 99 map each digit to 0 to 9.
            num = _gold % 10;
            this.numGold[1].StartX = 540 + 40 * num;


            num = _silver / 10;
            if (num == 0)
            {
                this.numSilver[0].Width = 1;
            }
            else
            {
                this.numSilver[0].Width = 40;
                this.numSilver[0].StartX = 540 + 40 * num;
            }

            num = _silver % 10;
            this.numSilver[1].StartX = 540 + 40 * num;

            
            num = _bronze / 10;
            if (num == 0)
            {
                this.numBronze[0].Width = 1;
            }
            else
            {
                this.numBronze[0].Width = 40;
                this.numBronze[0].StartX = 540 + 40 * num;
            }

            num = _bronze % 10;
            this.numBronze[1].StartX = 540 + 40 * num;
        }

        //昤帵
        public void Draw2D()
        {
            // Title first, then each row's mark and icon, then the two digits of each count.
            this.total.Draw();
            for (int i = 0; i < 3; i++)
            {
                this.x[i].Draw();
                this.koma[i].Draw();

            }
            for (int i = 0; i < 2; i++)
            {
                this.numGold[i].Draw();
                this.numSilver[i].Draw();
                this.numBronze[i].Draw();
            }
          
        }
    }
}
