/*
 * Runs a screen transition of 98 leaf sprites laid out as 7 rows of 14 on a 100-pixel grid.
 * UpdateIn releases random leaves, five on every second call, each easing over 30 frames from 1500
 * pixels up-left of its grid spot into place; UpdateOut then sends them 1500 pixels down-right in
 * reverse release order, ten per step. Expected order is ResetIn, UpdateIn until true, ResetOut,
 * UpdateOut until true, with Draw2D drawing only released leaves. One instance is shared through
 * GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// JA偼偟偖傟媖姺梡擉偺幨恀
    /// </summary>
    class Leaf
    {

        // JA幨恀?
        private MyTexture2D[] tex;
        // 偳傟偔傜偄偺娫妘偱寑壛偡傞偐?
        private byte timeCount;
        /// <summary>
        /// Per-leaf frame counter: 250 means not yet released, 0 to 29 moving, 30 finished.
        /// </summary>
        private byte[] moveTime;
        // 奼戝弴彫偝傪附傔傞偨傔偺戝偒偝
        private Vector2[] startPos;
        /// <summary>
        /// Grid spot each leaf rests at; startPos lies 1500 up and left of it, endPos 1500 down and
        /// right.
        /// </summary>
        private Vector2[] centerPos;
        private Vector2[] endPos;
        // 偳偆偟偨傜弴攝偑傢偐傞偐?
        private string orderKeep;
        /// <summary>
        /// Leaf indices in the order UpdateIn released them; Draw2D and ResetOut read it.
        /// </summary>
        private List<byte> orderList;
        /// <summary>
        /// Indices not yet released, each written as exactly two digits, so 98 leaves make 196
        /// characters; orderKeep holds the full string for resets.
        /// </summary>
        private string order;
        /// <summary>
        /// Filled by ResetOut from orderList so UpdateOut pops the last released leaf first.
        /// </summary>
        private Stack<byte> orderStack;

        private static Leaf leaf;
        public static Leaf GetInstance()
        {
            if(Leaf.leaf == null)
            {
                Leaf.leaf = new Leaf();
            }
            return Leaf.leaf;
        }

        private Leaf()
        {
            this.order = "";
            string temp = "";
            this.tex = new MyTexture2D[7 * 7 * 2];
            this.startPos = new Vector2[7 * 7 *2];
            this.centerPos = new Vector2[7 * 7 * 2];
            this.endPos = new Vector2[7 * 7 * 2];
            for (int i = 0; i < this.tex.Length; i++)
            {
                temp = "";
                this.tex[i] = new MyTexture2D(TextureName.Leaf, 0, 0, 340,340);
                // Picks one of the 3 by 3 cells of 340-pixel tiles, so StartX and StartY are each
                // 0, 340 or 680.
                this.tex[i].StartX = Game1.GetObject.Random.Next(3) * 340;
                this.tex[i].StartY = Game1.GetObject.Random.Next(3) * 340;
                if (i < 14)
                {
                    // Indices below 10 get a leading zero so every entry is two characters; 7
                    // becomes 07 while 23 stays 23.
                    if(i < 10)
                    {
                        temp += "0";
                    }
                    temp += i;
                    this.tex[i].PosX = 100 * i + 40;
                    this.tex[i].PosY = 60;
                }
                else if (i < 28)
                {
                    this.tex[i].PosX = 100 * (i-14) + 40;
                    this.tex[i].PosY = 160;
                    temp += i;
                }
                else if(i < 42)
                {
                    this.tex[i].PosX = 100 * (i-28) + 40;
                    this.tex[i].PosY = 260;
                    temp += i;
                }
                else if (i < 56)
                {
                    this.tex[i].PosX = 100 * (i - 42) + 40;
                    this.tex[i].PosY = 360;
                    temp += i;
                }
                else if (i < 70)
                {
                    this.tex[i].PosX = 100 * (i - 56) + 40;
                    this.tex[i].PosY = 460;
                    temp += i;

                }
                else if (i < 84)
                {
                    this.tex[i].PosX = 100 * (i - 70) + 40;
                    this.tex[i].PosY = 560;
                    temp += i;

                }
                else if (i < 98)
                {
                    this.tex[i].PosX = 100 * (i - 84) + 40;
                    this.tex[i].PosY = 660;
                    temp += i;

                }
                // centerPos is taken before the 1500 offset; leaf 15 rests at X 140, Y 160, starts
                // at -1360, -1340 and ends at 1640, 1660.
                this.centerPos[i] = this.tex[i].Position;
                this.tex[i].Rotation = Game1.GetObject.Random.Next(360);
                this.tex[i].PosX -= 1500;
                this.tex[i].PosY -= 1500;
                this.startPos[i] = this.tex[i].Position;
                this.endPos[i].X = this.centerPos[i].X + 1500;
                this.endPos[i].Y = this.centerPos[i].Y + 1500;
                this.order += temp;
            }
            this.orderKeep = this.order;
            this.moveTime = new byte[this.tex.Length];
            for (int i = 0; i < this.moveTime.Length; i++)
            {
                this.moveTime[i] = 250;
            }
            this.timeCount = 0;
            this.orderList = new List<byte>(this.tex.Length);
            this.orderList.Clear();
            this.orderStack = new Stack<byte>(this.tex.Length);
            this.orderStack.Clear();
            this.ResetIn();
        }

        /// <summary>
        /// 摿掕抣洖婥偱娞偺妶惍価寑壛
        /// </summary>
        public bool UpdateIn()
        {
            // Releases happen only on every second call: timeCount reaches 2 and is reset.
            timeCount++;
            if(timeCount > 1)
            {
                timeCount = 0;
                string temp;
                // num is the count left before this batch; after count removals, num - count
                // equals the current count, so Next always picks a valid slot.
                int num = this.order.Length / 2;
                int index;
                int index2;
                for(int count = 0; count < 5; count++)
                {
                    if (this.order.Length <= 1)
                    {
                        break;
                    }

                    temp = this.order;
                    index = Game1.GetObject.Random.Next(num - count);
                    // Reads the two-digit entry at that slot; removing it below means no leaf is
                    // released twice.
                    index2 = int.Parse(temp.Substring((index * 2), 2));
                    this.tex[index2].StartX = Game1.GetObject.Random.Next(3) * 340;
                    this.tex[index2].StartY = Game1.GetObject.Random.Next(3) * 340;
                    this.moveTime[index2] = 0;
                    this.order = temp.Remove(index * 2, 2);
                    this.orderList.Add((byte)index2);
                    temp = "";
                }
                
            }
            int moveEndCount = 0;
            for (int i = 0; i < this.tex.Length; i++)
            {
                if (this.moveTime[i] < 30)
                {
                    this.moveTime[i]++;
                    // Sine of moveTime times 3 degrees eases from 0 to 1, reaching exactly 1 at
                    // frame 30 where the angle is 90 degrees, so the leaf lands on centerPos.
                    float temp = 
                        (float)Math.Sin(MathHelper.ToRadians(this.moveTime[i] * 3));
                    this.tex[i].Position = (this.centerPos[i] - this.startPos[i])*temp + this.startPos[i];
                    this.tex[i].Rotate(4.0f);
                    if(this.moveTime[i] >= 30)
                    {
                        this.moveTime[i] = 30;
                    }
                }
                else if (this.moveTime[i] == 30)
                {
                    moveEndCount++;
                }
            }

            // True only when all 98 are at 30; batches go out on calls 2 to 40 and the last leaf
            // is counted on call 70.
            if(moveEndCount >= this.tex.Length)
            {
                return true;
            }
            return false;
        }

        public bool UpdateOut()
        {
            timeCount++;
            if(timeCount > 1)
            {
                timeCount = 0;
                // After a full UpdateIn, ten per step empties the stack on call 20 and UpdateOut
                // returns true on call 50.
                for (int i = 0; i < 10; i++)
                {
                    if (this.orderStack.Count <= 0)
                    {
                        break;
                    }
                    byte num = this.orderStack.Pop();
                    this.moveTime[num] = 0;
                }
            }
            int moveEndCount = 0;
            for (int i = 0; i < this.tex.Length; i++)
            {
                if (this.moveTime[i] < 30)
                {
                    this.moveTime[i]++;
                    float temp =
                        (float)Math.Sin(MathHelper.ToRadians(this.moveTime[i] * 3));
                    // Same easing as UpdateIn, but from centerPos to endPos and spinning the other
                    // way.
                    this.tex[i].Position = (this.endPos[i] - this.centerPos[i]) * temp + this.centerPos[i];
                    this.tex[i].Rotate(-4.0f);
                    if (this.moveTime[i] >= 30)
                    {
                        this.moveTime[i] = 30;
                    }
                }
                else if (this.moveTime[i] == 30)
                {
                    moveEndCount++;
                }
            }

            if (moveEndCount >= this.tex.Length)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Marks every leaf unreleased, restores the full order string and empties orderList so
        /// Draw2D shows nothing.
        /// </summary>
        public void ResetIn()
        {
            for (int i = 0; i < this.moveTime.Length; i++)
            {
                this.moveTime[i] = 250;
            }
            this.timeCount = 0;
            this.order = this.orderKeep;
            this.orderList.Clear();

        }

        public void ResetOut()
        {
            // orderList is copied but kept, so leaves stay drawn while they fly out; pushing in
            // release order makes the first released leaf the last popped.
            byte[] temp = this.orderList.ToArray();
            this.order = this.orderKeep;
            for (int i = 0; i < this.moveTime.Length; i++)
            {
                this.moveTime[i] = 250;
            }
            this.orderStack.Clear();
            for (int i = 0; i < temp.Length; i++)
            {
                this.orderStack.Push(temp[i]);
            }
            this.timeCount = 0;
            this.order = this.orderKeep;
        }

        /// <summary>
        /// Draws only released leaves, in the order they were released.
        /// </summary>
        public void Draw2D()
        {
            byte[] temp = this.orderList.ToArray();
            for (int i = 0; i < temp.Length; i++ )
            {
                this.tex[temp[i]].Draw();
            }
        }

    }
}
