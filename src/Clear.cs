/*
 * Plays the stage-clear result screen: a sky with drifting clouds, falling petals, the rank icon,
 * the clear time as digit glyphs, and a rank phrase that zooms in. GetInstance builds it once.
 * Reset runs before each showing to pick rank-specific sprites and petal visibility and to give
 * the petals their speeds, and SetTime fills the digits. Update is then called each frame until it
 * returns 1, and Draw2D paints the layers. Update steps a small state machine through a pause, the
 * phrase zoom-in and an afterglow, then waits for A, while clouds and petals move every frame.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class Clear
    {
        MyTexture2D front;
        MyTexture2D sky;

        ClearRank clearRank;

        /// <summary>
        /// Four cloud strips cut from the sky texture; in Update each index drifts at a speed
        /// proportional to i + 1.
        /// </summary>
        MyTexture2D[] cloud;
        MyTexture2D[] hanabira;
        /// <summary>
        /// hanabiraMove and rotSpeed hold each petal's velocity and spin, indexed in step with
        /// hanabira. They stay zero until Reset or a respawn fills them.
        /// </summary>
        Vector2[] hanabiraMove;
        float[] rotSpeed;
        /// <summary>
        /// Seven glyph sprites for the clear time. Slots 0, 2, 3, 5 and 6 take the five digits from
        /// SetTime, and slots 1 and 4 keep fixed glyphs set in the constructor.
        /// </summary>
        MyTexture2D[] ctime;

        MyTexture2D rank;
        MyTexture2D rankWord;
        MyTexture2D kotoba;
        MyTexture2D kotoba2;
        MyTexture2D houbi;
        MyTexture2D clearTimeWord;

        /// <summary>
        /// timeCount counts frames of the opening wait; state is the Update phase, 0 to 3.
        /// </summary>
        byte timeCount;
        byte state;

        /// <summary>
        /// The single shared instance, created on the first GetInstance call and reused afterwards.
        /// </summary>
        static Clear clear;

        public static Clear GetInstance()
        {
            if (clear == null)
            {
                clear = new Clear();
            }
            return clear;
        }

        private Clear()
        {
            front = new MyTexture2D(TextureName.ClearTex, 0, 0, 1280, 720);
            front.Position = WindowSize.HalfSize;
            sky = new MyTexture2D(TextureName.Sky, 0, 0, 1280, 720);
            sky.Position = WindowSize.HalfSize;

            cloud = new MyTexture2D[4];
            cloud[0] = new MyTexture2D(TextureName.Sky, 0, 460, 200, 40);
            cloud[1] = new MyTexture2D(TextureName.Sky, 0, 500, 220, 60);
            cloud[2] = new MyTexture2D(TextureName.Sky, 0, 560, 340, 60);
            cloud[3] = new MyTexture2D(TextureName.Sky, 0, 620, 460, 100);

            hanabira = new MyTexture2D[22];
            hanabiraMove = new Vector2[hanabira.Length];
            rotSpeed = new float[hanabira.Length];
            //覚えにくい
            for (int i = 0; i < hanabira.Length; i++)
            {
                hanabira[i] = new MyTexture2D(TextureName.Sky, 150, 360, 90, 90);
            }
            // Petals 0 and 1 keep the loop's rectangle, which 2 to 5 repeat. The 22 petals
            // therefore use five sprite shapes: indices 0–5, 6–9, 10–13, 14–17 and 18–21.
            hanabira[2].StartX = hanabira[3].StartX = hanabira[4].StartX = hanabira[5].StartX = 150;
            hanabira[2].StartY = hanabira[3].StartY = hanabira[4].StartY = hanabira[5].StartY = 360;
            hanabira[2].Width = hanabira[3].Width = hanabira[4].Width = hanabira[5].Width = 90;
            hanabira[2].Height = hanabira[3].Height = hanabira[4].Height = hanabira[5].Height = 90;
            hanabira[6].StartX = hanabira[7].StartX = hanabira[8].StartX = hanabira[9].StartX = 220;
            hanabira[6].StartY = hanabira[7].StartY = hanabira[8].StartY = hanabira[9].StartY = 520;
            hanabira[6].Width = hanabira[7].Width = hanabira[8].Width = hanabira[9].Width = 80;
            hanabira[6].Height = hanabira[7].Height = hanabira[8].Height = hanabira[9].Height = 40;
            hanabira[10].StartX = hanabira[11].StartX = hanabira[12].StartX = hanabira[13].StartX = 220;
            hanabira[10].StartY = hanabira[11].StartY = hanabira[12].StartY = hanabira[13].StartY = 480;
            hanabira[10].Width = hanabira[11].Width = hanabira[12].Width = hanabira[13].Width = 60;
            hanabira[10].Height = hanabira[11].Height = hanabira[12].Height = hanabira[13].Height = 40;
            hanabira[14].StartX = hanabira[15].StartX = hanabira[16].StartX = hanabira[17].StartX = 300;
            hanabira[14].StartY = hanabira[15].StartY = hanabira[16].StartY = hanabira[17].StartY = 520;
            hanabira[14].Width = hanabira[15].Width = hanabira[16].Width = hanabira[17].Width = 40;
            hanabira[14].Height = hanabira[15].Height = hanabira[16].Height = hanabira[17].Height = 40;
            hanabira[18].StartX = hanabira[19].StartX = hanabira[20].StartX = hanabira[21].StartX = 300;
            hanabira[18].StartY = hanabira[19].StartY = hanabira[20].StartY = hanabira[21].StartY = 480;
            hanabira[18].Width = hanabira[19].Width = hanabira[20].Width = hanabira[21].Width = 40;
            hanabira[18].Height = hanabira[19].Height = hanabira[20].Height = hanabira[21].Height = 40;

            clearRank = ClearRank.NoRank;

            ctime=new MyTexture2D[7];
            for (int i = 0; i < ctime.Length; i++)
            {
                ctime[i]=new MyTexture2D(TextureName.Word,0,832,64,64);
                // Glyphs are spaced 40 pixels apart from X 850, so slot 6 sits at 1090. The
                // non-Japanese layout below replaces these X values with its own spacing.
                ctime[i].PosX = 850 + i * 40;
                ctime[i].PosY = 640f;
            }
            // Every glyph starts on the 64-pixel cell at X 0. Slots 1 and 4 move to the cells at
            // 640 and 704, and SetTime never changes them.
            ctime[1].StartX = 640;
            ctime[4].StartX = 704;

            #region INIT
            // The language is read once here, when the singleton is built, so changes to IsJapan
            // after that do not move or swap these sprites.
            if (Game1.GetObject.IsJapan)
            {
                rankWord = new MyTexture2D(TextureName.Word, 0, 448, 128, 64);
                rankWord.PosX = 780;
                rankWord.PosY = 580;
                rankWord.SclX = 0.8f;
                rankWord.SclY = 0.8f;
                clearTimeWord = new MyTexture2D(TextureName.Word, 128, 448, 256, 64);
                clearTimeWord.PosX = 1005;
                clearTimeWord.PosY = 580;
                clearTimeWord.SclX = 0.8f;
                clearTimeWord.SclY = 0.8f;

                rank = new MyTexture2D(TextureName.Object, 384, 224, 64, 64);
                rank.PosX = 780;
                rank.PosY = 640;
                rank.SclX = 1;
                rank.SclY = 1;

            }
            else
            {
                rankWord = new MyTexture2D(TextureName.Word, 0, 256, 128, 64);
                rankWord.PosX = 800;
                rankWord.PosY = 580;
                rankWord.SclX = 0.8f;
                rankWord.SclY = 0.8f;
                clearTimeWord = new MyTexture2D(TextureName.Word, 768, 576, 256, 64);
                clearTimeWord.PosX = 1000;
                clearTimeWord.PosY = 580;
                clearTimeWord.SclX = 0.8f;
                clearTimeWord.SclY = 0.8f;

                rank = new MyTexture2D(TextureName.Object, 384, 224, 64, 64);
                rank.PosX = 800;
                rank.PosY = 640;
                rank.SclX = 1;
                rank.SclY = 1;

                ctime[0].PosX = 884;
                ctime[1].PosX = 914;
                ctime[2].PosX = 944;
                ctime[3].PosX = 984;
                ctime[4].PosX = 1014;
                ctime[5].PosX = 1044;
                ctime[6].PosX = 1084;
            }

            kotoba = new MyTexture2D(TextureName.Object, 0, 320, 544, 256);
            kotoba.PosX = 670;
            kotoba.PosY = 220;
            kotoba2 = new MyTexture2D(TextureName.Object, 0, 320, 544, 256);
            // kotoba2 shares the sheet cell and position of kotoba, and Reset keeps their
            // rectangles equal. The afterglow in state 2 is therefore an exact copy of the phrase
            // expanding.
            kotoba2.Position = kotoba.Position;
            houbi = new MyTexture2D(TextureName.TitleName, 0, 704, 448, 320);
            houbi.PosX = 436;
            houbi.PosY = 560;
            #endregion

            state = 0;
            timeCount = 0;
        }

        /// <summary>
        /// Advances the screen by one frame. It returns 1 once the player presses A in the waiting
        /// phase and 0 otherwise; on the frame it returns 1, clouds and petals are not moved.
        /// </summary>
        public int Update(MyGamePad _pad)
        {
            switch (state)
            {
                case 0://演出始まり一瞬待ち
                    // timeCount must reach 61 before the test passes, so the opening pause lasts
                    // 61 frames.
                    timeCount++;
                    if (timeCount > 60)
                    {
                        timeCount = 0;
                        state++;
                    }
                    break;
                case 1://言葉が加わる演出
                    // Reset starts kotoba at scale 2 and alpha 0. Each frame shrinks it by 6% and
                    // raises alpha until SclX falls under 1. At that point it is clamped to 1,
                    // both copies are made fully opaque and the impact sound plays.
                    kotoba.Scale *= 0.94f;
                    kotoba.Alpha += 8;
                    if (kotoba.SclX < 1)
                    {
                        kotoba.SclX = 1;
                        kotoba.SclY = 1;
                        state++;
                        kotoba.Alpha = 255;
                        kotoba2.Alpha = 255;
                        Sound.GetObject().PlaySE(SeID.Don);
                    }
                    break;
                case 2://言葉がフワーっとなる演出
                    // Only the copy grows and fades here; kotoba stays at full size and opacity
                    // underneath.
                    kotoba2.Scale *= 1.01f;
                    kotoba2.Alpha -= 8;
                    if (kotoba2.Alpha <= 0)
                    {
                        state++;
                    }
                    break;
                case 3://リザルト待ち
                    // State 3 never advances, so this check repeats every frame until A is
                    // pressed.
                    if (_pad.GetButtonPush(PadButton.A))
                    {
                        return 1;
                    }
                    break;
            }

            //------------雲の更新------------//
            for (int i = 0; i < cloud.Length; i++)
            {
                // Cloud i moves left by 0.1 × (i + 1) and down by 0.04 × (i + 1) each frame while
                // shrinking slightly; cloud 3 thus moves 0.4 pixels left per frame.
                cloud[i].PosX -= (i + 1) * 0.1f;
                cloud[i].PosY += (i + 1) * 0.04f;
                cloud[i].SclX-=0.0001f;
                cloud[i].SclY-=0.0001f;
                // Once past the left edge, the cloud re-enters 230 pixels beyond the right edge at
                // a random height from 0 to 319, with its scale restored to 1.
                if (cloud[i].PosX < 0)
                {
                    cloud[i].PosX = WindowSize.WindowWidth + 230;
                    cloud[i].PosY = Game1.GetObject.Random.Next(320);
                    cloud[i].SclX = 1;
                    cloud[i].SclY = 1;
                }
            }

            //------------花弁の更新------------//
            for (int i = 0; i < hanabira.Length; i++)
            {
                hanabira[i].Move(hanabiraMove[i]);
                hanabira[i].Rotate(rotSpeed[i]);
                // A petal below Y 800 respawns at Y −150 and a random X from 600 to 999. It gets
                // fresh motion: a spin of 3.0 to 9.9 in a random direction, a leftward drift of
                // 0.1 to 1.0 and a fall of 1.0 to 5.9 per frame. Hidden petals keep moving and
                // respawning too.
                if (hanabira[i].PosY > 800)
                {
                    Random rnd = Game1.GetObject.Random;
                    hanabira[i].PosX = rnd.Next(400) + 600;
                    hanabira[i].PosY = -150;
                    if (rnd.Next(2) == 0)
                    {
                        rotSpeed[i] = (rnd.Next(70) + 30) * 0.1f;
                    }
                    else
                    {
                        rotSpeed[i] = (rnd.Next(70) + 30) * -0.1f;
                    }
                    hanabiraMove[i].X = (rnd.Next(10) + 1) * -0.1f;
                    hanabiraMove[i].Y = (rnd.Next(50) + 10) * 0.1f;
                }
            }

            return 0;
        }

        /// <summary>
        /// 素材初期化
        /// </summary>
        /// <param name="_rank"></param>
        public void Reset(ClearRank _rank)
        {
            // The rank decides the rank icon cell, the phrase and reward cells, and how many
            // petals show. Clouds, petal motion and the state machine are restarted for every
            // rank.
            clearRank = _rank;

            //---------雲の初期化---------//
            Random rnd = Game1.GetObject.Random;
            // Clouds restart at fixed heights, with the widest strip highest, and at a random X
            // from 400 to 1199.
            cloud[0].PosY = 350;
            cloud[1].PosY = 250;
            cloud[2].PosY = 100;
            cloud[3].PosY = 0;
            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i].Rotation = 355;
                cloud[i].PosX = rnd.Next(800) + 400;
            }

            //-------花弁の初期化-------//
            for (int i = 0; i < hanabira.Length; i++)
            {
                // Each petal starts hidden at a random spot in X 600 to 999 and Y 0 to 699,
                // falling 2.0 to 5.9 per frame, so the screen is already filled when it opens. The
                // rank switch below decides which petals become visible.
                hanabira[i].Alpha = 0;
                hanabiraMove[i].X = (rnd.Next(10) + 1) * -0.1f;
                hanabiraMove[i].Y = (rnd.Next(40) + 20) * 0.1f;
                hanabira[i].PosX = rnd.Next(400) + 600;
                hanabira[i].PosY = rnd.Next(700);
                if (rnd.Next(2) == 0)
                {
                    rotSpeed[i] = (rnd.Next(70) + 30) * 0.1f;
                }
                else
                {
                    rotSpeed[i] = (rnd.Next(70) + 30) * -0.1f;
                }
            }

            //---------呼ばれ方の初期化---------//
            kotoba.SclX = 2;
            // kotoba starts at double size and invisible for the state 1 zoom; kotoba2 stays
            // invisible at normal size until state 1 ends.
            kotoba.SclY = 2;
            kotoba.Alpha = 0;
            kotoba2.SclX = 1;
            kotoba2.SclY = 1;
            kotoba2.Alpha = 0;

            //---------演出関係の初期化---------//
            state = 0;
            timeCount = 0;

            #region 素材の変更
            // The rank icon cell steps 64 pixels per rank, from Gold at 0 to NoRank at 192. Petal
            // visibility also depends on rank: all 22 for Gold, every second (11) for Silver,
            // every third (8) for Bronze and every fourth (6) for NoRank.
            switch (clearRank)
            {
                case ClearRank.Gold://---------金----------//
                    for (int i = 0; i < hanabira.Length; i++)
                    {
                        hanabira[i].Alpha = 255;
                    }
                    rank.StartX = 0;

                    if (Game1.GetObject.IsJapan)
                    {
                        kotoba.StartX = kotoba2.StartX = 480;
                        kotoba.StartY = kotoba2.StartY = 832;
                        kotoba.Width = kotoba2.Width = 542;
                        kotoba.Height = kotoba2.Height = 192;
                    }
                    else
                    {
                        kotoba.StartX = kotoba2.StartX = 0;
                        kotoba.StartY = kotoba2.StartY = 808;
                        kotoba.Width = kotoba2.Width = 760;
                        kotoba.Height = kotoba2.Height = 216;
                    }

                    houbi.StartX = 0;
                    houbi.StartY = 704;
                    houbi.Alpha = 255;
                    break;

                case ClearRank.Silver://---------銀----------//
                    for (int i = 0; i < hanabira.Length; i += 2)
                    {
                        hanabira[i].Alpha = 255;
                    }
                    rank.StartX = 64;

                    if (Game1.GetObject.IsJapan)
                    {
                        kotoba.StartX = kotoba2.StartX = 0;
                        kotoba.StartY = kotoba2.StartY = 320;
                        kotoba.Width = kotoba2.Width = 544;
                        kotoba.Height = kotoba2.Height = 256;
                    }
                    else
                    {
                        kotoba.StartX = kotoba2.StartX = 0;
                        kotoba.StartY = kotoba2.StartY = 352;
                        kotoba.Width = kotoba2.Width = 544;
                        kotoba.Height = kotoba2.Height = 224;
                    }

                    houbi.StartX = 512;
                    houbi.StartY = 704;
                    houbi.Alpha = 255;
                    break;

                case ClearRank.Bronze://---------銅----------//
                    for (int i = 0; i < hanabira.Length; i += 3)
                    {
                        hanabira[i].Alpha = 255;
                    }
                    rank.StartX = 128;

                    if (Game1.GetObject.IsJapan)
                    {
                        kotoba.StartX = kotoba2.StartX = 0;
                        kotoba.StartY = kotoba2.StartY = 576;
                        kotoba.Width = kotoba2.Width = 514;
                        kotoba.Height = kotoba2.Height = 224;
                    }
                    else
                    {
                        kotoba.StartX = kotoba2.StartX = 544;
                        kotoba.StartY = kotoba2.StartY = 576;
                        kotoba.Width = kotoba2.Width = 480;
                        kotoba.Height = kotoba2.Height = 224;
                    }

                    houbi.StartX = 512;
                    houbi.StartY = 352;
                    houbi.Alpha = 255;
                    break;

                case ClearRank.NoRank://--------無----------//
                    for (int i = 0; i < hanabira.Length; i += 4)
                    {
                        hanabira[i].Alpha = 255;
                    }

                    if (Game1.GetObject.IsJapan)
                    {
                        kotoba.StartX = kotoba2.StartX = 516;
                        kotoba.StartY = kotoba2.StartY = 576;
                        kotoba.Width = kotoba2.Width = 508;
                        kotoba.Height = kotoba2.Height = 224;
                    }
                    else
                    {
                        kotoba.StartX = kotoba2.StartX = 0;
                        kotoba.StartY = kotoba2.StartY = 576;
                        kotoba.Width = kotoba2.Width = 448;
                        kotoba.Height = kotoba2.Height = 224;
                    }

                    rank.StartX = 192;
                    // NoRank hides the reward picture by alpha and leaves its rectangle as the
                    // previous rank set it.
                    houbi.Alpha = 0;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Paints back to front: sky, clouds, the front overlay, the reward picture, time digits,
        /// rank icon and labels, the petals, and last the phrase. Petals therefore pass over the
        /// result panel but under the phrase.
        /// </summary>
        public void Draw2D()
        {
            sky.Draw();
            for (int i = 0; i < cloud.Length; i++)
            {
                cloud[i].Draw();
            }

            front.Draw();

            houbi.Draw();

            for (int i = 0; i < ctime.Length; i++)
            {
                ctime[i].Draw();
            }
            rank.Draw();
            rankWord.Draw();
            clearTimeWord.Draw();
            for (int i = 0; i < hanabira.Length; i++)
            {
                hanabira[i].Draw();
            }
            kotoba.Draw();
            kotoba2.Draw();
        }

        /// <summary>
        /// _time needs at least five characters, each a decimal digit. Each digit d moves its glyph
        /// to the 64-pixel cell at X d × 64, so "01234" sets slots 0, 2, 3, 5 and 6 to X 0, 64,
        /// 128, 192 and 256. A shorter string makes Substring throw, and a non-digit makes
        /// int.Parse throw.
        /// </summary>
        public void SetTime(string _time)
        {
            ctime[0].StartX = int.Parse(_time.Substring(0, 1))*64;
            ctime[2].StartX = int.Parse(_time.Substring(1, 1))*64;
            ctime[3].StartX = int.Parse(_time.Substring(2, 1))*64;
            ctime[5].StartX = int.Parse(_time.Substring(3, 1))*64;
            ctime[6].StartX = int.Parse(_time.Substring(4, 1))*64;
        }
    }
}
