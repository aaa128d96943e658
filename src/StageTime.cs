/*
 * Runs the stage clock and draws the on-screen time, rank icon and koban counter. The clock is
 * held as digit sprites: each digit's StartX is the digit times 64 into the texture, and GetTime
 * reads the digits back from those offsets, so the sprites themselves store the time. While
 * started, Update advances the clock by about a sixtieth of a second per call, pulses digits that
 * change, starts the game over route when the time passes 9 minutes, and colours the rank icon
 * against the target times that MenuFacade sets. Reset zeroes and stops the clock, and Start must
 * be called before it counts again.
 */
using System;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    //ステージごとの時間を管理する
    class StageTime
    {
        //制限時間　0 : 1  :  2 3
        private MyTexture2D frame;  //枠
        /// <summary>
        /// Seven clock sprites: index 0 is the minute, 2 and 3 the seconds, 5 and 6 the hundredths.
        /// Indexes 1 and 4 are fixed non-digit sprites that GetTime skips.
        /// </summary>
        MyTexture2D[] tex;

        private byte sec; //秒
        private byte min; //分
        /// <summary>
        /// Fraction of the current second; Update keeps it below 1 by subtracting 1 each time it
        /// reaches 1.
        /// </summary>
        private double count;  //フレーム
        private bool isStart;
        /// <summary>
        /// Rank limits in the packed form GetTime uses, for example 12345 for 1:23.45. They are set
        /// by the SetGold, SetSilver and SetBronze target methods and left unchanged by Reset.
        /// </summary>
        private int goldTime;
        private int silverTime;
        private int bronzeTime;

        private MyTexture2D kakeru;
        private MyTexture2D koban;
        private MyTexture2D[] kobanNum;  //コウバンの枚数
        /// <summary>
        /// Koban count shown by kobanNum; only AddKobanNum, SubKobanNum and ResetKobanNum change
        /// it.
        /// </summary>
        private int kNum;

        private MyTexture2D rank;  //ランク
        private MyTexture2D yb;
        private MyTexture2D xb;
        private MyTexture2D shuri;
        private MyTexture2D hukidashi;

        private bool isNowStageClear;  //現在のステージがクリアしているかどうか

        private static StageTime stageTime;

        //インスタンス取得
        public static StageTime GetInstance()
        {
            // Created on first use and shared afterwards, so MenuFacade and the game read the same
            // clock.
            if (stageTime == null)
                stageTime = new StageTime();
            return stageTime;
        }

        //コンストラクタ
        private StageTime()
        {
            // Every clock sprite starts as the 0 glyph at y 100. The IsJapan flag then picks one
            // of two layouts: a 480-wide frame with wider digit spacing, or a 384-wide frame with
            // tighter spacing.
            tex = new MyTexture2D[7];

            for (int i = 0; i < tex.Length; i++)
            {
                tex[i] = new MyTexture2D(TextureName.Word, 0, 832, 64, 64);
                tex[i].PosY = 100;
            }

            if (Game1.GetObject.IsJapan)
            {
                tex[0].PosX = 934;
                tex[1].PosX = 978;
                tex[2].PosX = 1022;
                tex[3].PosX = 1058;
                tex[4].PosX = 1102;
                tex[5].PosX = 1146;
                tex[6].PosX = 1182;

                rank = new MyTexture2D(TextureName.Object, 384, 224, 64, 64);
                rank.PosX = 885;
                rank.PosY = 100;

                frame = new MyTexture2D(TextureName.Word, 544, 330, 480, 128);
                frame.PosX = 1030;
                frame.PosY = 100;

                koban = new MyTexture2D(TextureName.Object, 544, 32, 192, 192);
                koban.PosX = 1064;
                koban.PosY = 190;
                koban.SclX = 0.4f;
                koban.SclY = 0.4f;

                kakeru = new MyTexture2D(TextureName.Word, 640, 576, 64, 64);
                kakeru.PosX = 1120;
                kakeru.PosY = 190;
                kakeru.SclX = 0.8f;
                kakeru.SclY = 0.8f;

                kobanNum = new MyTexture2D[2];
                for (int i = 0; i < kobanNum.Length; i++)
                {
                    kobanNum[i] = new MyTexture2D(TextureName.Word, 0, 576, 64, 64);
                    kobanNum[i].PosX = 1158 + i * 28;
                    kobanNum[i].PosY = 190;
                    kobanNum[i].SclX = 0.8f;
                    kobanNum[i].SclY = 0.8f;
                }
                kNum = 0;

                yb = new MyTexture2D(TextureName.Word, 512, 896, 128, 128);
                yb.PosX = 1004;
                yb.PosY = 190;
                yb.SclX = 0.4f;
                yb.SclY = 0.4f;

                xb = new MyTexture2D(TextureName.Word, 384, 896, 128, 128);
                xb.PosX = 870;
                xb.PosY = 190;
                xb.SclX = 0.4f;
                xb.SclY = 0.4f;

                shuri = new MyTexture2D(TextureName.Object, 768, 256, 256, 256);
                shuri.PosX = 930;
                shuri.PosY = 190;
                shuri.SclX = 0.4f;
                shuri.SclY = 0.4f;
            }
            else
            {
                tex[0].PosX = 994;
                tex[1].PosX = 1022;
                tex[2].PosX = 1050;
                tex[3].PosX = 1082;
                tex[4].PosX = 1110;
                tex[5].PosX = 1138;
                tex[6].PosX = 1170;

                rank = new MyTexture2D(TextureName.Object, 384, 224, 64, 64);
                rank.PosX = 944;
                rank.PosY = 100;

                frame = new MyTexture2D(TextureName.Word, 544, 330, 384, 128);
                frame.PosX = 1038;
                frame.PosY = 100;

                koban = new MyTexture2D(TextureName.Object, 544, 32, 192, 192);
                koban.PosX = 1074;
                koban.PosY = 190;
                koban.SclX = 0.4f;
                koban.SclY = 0.4f;

                kakeru = new MyTexture2D(TextureName.Word, 640, 576, 64, 64);
                kakeru.PosX = 1130;
                kakeru.PosY = 190;
                kakeru.SclX = 0.8f;
                kakeru.SclY = 0.8f;

                kobanNum = new MyTexture2D[2];
                for (int i = 0; i < kobanNum.Length; i++)
                {
                    kobanNum[i] = new MyTexture2D(TextureName.Word, 0, 576, 64, 64);
                    kobanNum[i].PosX = 1168 + i * 28;
                    kobanNum[i].PosY = 190;
                    kobanNum[i].SclX = 0.8f;
                    kobanNum[i].SclY = 0.8f;
                }
                kNum = 0;

                yb = new MyTexture2D(TextureName.Word, 512, 896, 128, 128);
                yb.PosX = 1014;
                yb.PosY = 190;
                yb.SclX = 0.4f;
                yb.SclY = 0.4f;

                xb = new MyTexture2D(TextureName.Word, 384, 896, 128, 128);
                xb.PosX = 880;
                xb.PosY = 190;
                xb.SclX = 0.4f;
                xb.SclY = 0.4f;

                shuri = new MyTexture2D(TextureName.Object, 768, 256, 256, 256);
                shuri.PosX = 940;
                shuri.PosY = 190;
                shuri.SclX = 0.4f;
                shuri.SclY = 0.4f;
                
            }

            // Indexes 1 and 4 use the glyphs at 640 and 704 and are never rewritten by Update;
            // Reset restores the same values.
            tex[1].StartX = 640;
            tex[4].StartX = 704;

            // One bubble sprite is shared by the hint and the ghost markers, and Draw2D moves it
            // before each draw.
            hukidashi = new MyTexture2D(TextureName.Object, 768, 0, 256, 256);
            hukidashi.SclX = 0.35f;
            hukidashi.SclY = 0.35f;
            hukidashi.Rotation = 225;

            isNowStageClear = false;
        }

        //アップデート
        public void Update(GameTime _gt)
        {
            if (isStart)
            {
                // 0.0166667 per call means 60 calls add up to about one second.
                count += 0.0166667;
                
                // On each whole second, sec rolls into min at 60, and the second digits are
                // rewritten from sec; for example, 37 gives StartX 192 and 448.
                if (count >= 1)  //1秒経過
                {
                    count -= 1;
                    sec++;
                    if (sec >= 60)  //1分経過
                    {
                        min++;
                        // Past 9 minutes the clock clamps: min stays 9, and the leaf, GameState,
                        // game over screen and MenuFacade are switched to the miss route. The
                        // hundredths are set to 9, so the display reads 9:59.99 and GetTime gives
                        // "95999". Returning early skips the sec reset, so the second digits stay
                        // at 59.
                        if (min > 9)
                        {
                            min = 9;
                            Leaf.GetInstance().ResetIn();
                            GameState.GetInstance().SetState(State.Miss);
                            GameOver.GetInstance().Reset();
                            MenuFacade.GetInstance().SetState(MenuState.LeafInAnimeMiss);
                            tex[5].StartX = 576;
                            tex[6].StartX = 576;
                            return;
                        }
                        sec = 0;
                        // Only a minute change rewrites and pulses tex[0].
                        tex[0].StartX = (min % 10) * 64;

                        tex[0].SclX = 1.5f;
                        tex[0].SclY = 1.5f;
                    }
                    // The old offsets are kept so that only digits whose glyph actually changed
                    // get the 1.5 pulse.
                    int temp = tex[2].StartX;
                    int temp2 = tex[3].StartX;
                    tex[2].StartX = (sec / 10) * 64;
                    tex[3].StartX = (sec % 10) * 64;

                    if (temp != tex[2].StartX)
                    {
                        tex[2].SclX = 1.5f;
                        tex[2].SclY = 1.5f;
                    }
                    if (temp2 != tex[3].StartX)
                    {
                        tex[3].SclX = 1.5f;
                        tex[3].SclY = 1.5f;
                    }
                }
                // Hundredths come from the fraction: count 0.25 gives 25, so tex[5] gets 128 and
                // tex[6] gets 320.
                tex[5].StartX = ((int)(count * 100) / 10) * 64;
                tex[6].StartX = ((int)(count * 100) % 10) * 64;
            }

            // This part runs whether or not the clock is started, so the pulses and the rank icon
            // keep updating while it is stopped.
            int time = int.Parse(GetTime());

            // Each pulse shrinks by 0.05 per call and snaps back to 1, so a 1.5 pulse lasts about
            // 10 calls.
            if (tex[0].SclX > 1)
            {
                tex[0].SclX -= 0.05f;
                tex[0].SclY -= 0.05f;

                if (tex[0].SclX <= 1)
                {
                    tex[0].SclX = 1;
                    tex[0].SclY = 1;
                }
            }
            if (tex[2].SclX > 1)
            {
                tex[2].SclX -= 0.05f;
                tex[2].SclY -= 0.05f;

                if (tex[2].SclX <= 1)
                {
                    tex[2].SclX = 1;
                    tex[2].SclY = 1;
                }
            }
            if (tex[3].SclX > 1)
            {
                tex[3].SclX -= 0.05f;
                tex[3].SclY -= 0.05f;


                if (tex[3].SclX <= 1)
                {
                    tex[3].SclX = 1;
                    tex[3].SclY = 1;
                }
            }

            //ランクの色を染める
            if (time <= goldTime)
            {
                rank.StartX = 0;
            }
            else if (time <= silverTime)
            {
                rank.StartX = 64;
            }
            else if (time <= bronzeTime)
            {
                rank.StartX = 128;
            }
            else
            {
                rank.StartX = 192;
            }

            // Koban digits rest at 0.8 scale; a 1.2 pulse from SubKobanNum shrinks back in about 8
            // calls.
            for (int i = 0; i < kobanNum.Length; i++)
            {
                if (kobanNum[i].SclX > 0.8)
                {
                    kobanNum[i].SclX -= 0.05f;
                    kobanNum[i].SclY -= 0.05f;


                    if (kobanNum[i].SclX < 0.8)
                    {
                        kobanNum[i].SclX = 0.8f;
                        kobanNum[i].SclY = 0.8f;
                    }
                }
            }
        }

        //時間経過開始
        public void Start()
        {
            // Only sets the flag, so the clock continues from whatever value it holds.
            isStart = true;
        }

        //時間経過終了
        public void Stop()
        {
            isStart = false;
        }

        //描画
        public void Draw2D()
        {
            // Frame first, then the clock digits, rank, koban digits and kakeru. The hint bubble
            // is placed on the koban position and drawn before koban. The ghost bubble, xb and
            // shuri appear only when IsNowStageClear is set.
            frame.Draw();

            for (int i = 0; i < tex.Length; i++)
            {
                tex[i].Draw();
            }

            rank.Draw();

            for(int i = 0; i < kobanNum.Length ; i++)
            {
                kobanNum[i].Draw();
            }

            kakeru.Draw();

            if (Stage.GetInstance().IsDrawHint)
            {
                hukidashi.Position = koban.Position;

                hukidashi.Draw();
            }

            yb.Draw();

            koban.Draw();

            if (isNowStageClear)
            {
                if (Stage.GetInstance().IsDrawGhost)
                {
                    hukidashi.Position = shuri.Position;

                    hukidashi.Draw();
                }
                xb.Draw();

                shuri.Draw();
            }
        }

        /// <summary>
        /// Adds one koban and rewrites the digits. Below 10, only kobanNum[0] shows, with
        /// kobanNum[1] hidden by alpha 0; from 10 up, 12 for example gives tens 1 and units 2, with
        /// both shown.
        /// </summary>
        public void AddKobanNum()
        {
            kNum++;
            if (kNum < 10)
            {
                kobanNum[0].StartX = (kNum % 10) * 64;
                kobanNum[1].Alpha = 0;
            }
            else
            {
                kobanNum[0].StartX = (kNum / 10) * 64;
                kobanNum[1].StartX = (kNum % 10) * 64;
                kobanNum[1].Alpha = 255;
            }
        }

        /// <summary>
        /// Mirrors AddKobanNum, but pulses the changed sprite to 1.2. In the two-digit case it
        /// leaves alpha alone, so the second digit keeps the alpha it last had.
        /// </summary>
        public void SubKobanNum()
        {
            kNum--;
            if (kNum < 10)
            {
                kobanNum[0].StartX = (kNum % 10) * 64;
                kobanNum[0].SclX = 1.2f;
                kobanNum[0].SclY = 1.2f;
                kobanNum[1].Alpha = 0;
            }
            else
            {
                kobanNum[0].StartX = (kNum / 10) * 64;
                kobanNum[1].StartX = (kNum % 10) * 64;
                kobanNum[1].SclX = 1.2f;
                kobanNum[1].SclY = 1.2f;
            }
        }

        /// <summary>
        /// Sets only the count; the digit sprites keep their glyphs until the next AddKobanNum or
        /// SubKobanNum call.
        /// </summary>
        public void ResetKobanNum()
        {
            kNum = 0;
        }

        /// <summary>
        /// Zeroes and stops the clock, returns every clock sprite to the 0 glyph at scale 1,
        /// restores the fixed sprites, and resets the rank icon and the koban digit scales. Target
        /// times, the koban count and IsNowStageClear are left as they are.
        /// </summary>
        public void Reset()
        {
            count = 0;
            sec = 0;
            min = 0;


            for (int i = 0; i < tex.Length; i++)
            {
                tex[i].StartX = (0);
                tex[i].SclX = 1;
                tex[i].SclY = 1;
            }

            isStart = false;

            tex[1].StartX = 640;
            tex[4].StartX = 704;

            rank.StartX = 0;

            for (int i = 0; i < kobanNum.Length; i++)
            {
                kobanNum[i].SclX = 0.8f;
                kobanNum[i].SclY = 0.8f;
            }
        }

        //時間取得
        public string GetTime()
        {
            // Joins five single digits (minute, two for seconds, two for hundredths), so the
            // result always has five characters. A leading 0 is dropped by int.Parse; for example,
            // "01234" becomes 1234.
            string retTime = "";
            retTime += tex[0].StartX / 64;
            retTime += tex[2].StartX / 64;
            retTime += tex[3].StartX / 64;
            retTime += tex[5].StartX / 64;
            retTime += tex[6].StartX / 64;

            return retTime;
        }

        public void SetGoldTargetTime(string _s)
        {
            // Parses the packed target; a string that is not a number makes int.Parse throw here.
            goldTime = int.Parse(_s);
        }

        public void SetSilverTargetTime(string _s)
        {
            silverTime = int.Parse(_s);
        }

        public void SetBronzeTargetTime(string _s)
        {
            bronzeTime = int.Parse(_s);
        }

        /// <summary>
        /// Read by Draw2D to decide whether the ghost bubble, xb and shuri are drawn.
        /// </summary>
        public bool IsNowStageClear
        {
            get
            {
                return isNowStageClear;
            }

            set
            {
                isNowStageClear = value;
            }
        }
    }
}
