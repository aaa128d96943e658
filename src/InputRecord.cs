/*
 * Records and replays left-stick and A-button input one entry per frame, and draws an on-screen
 * stick and button that follow the replayed values. Three sets of parallel queues hold the data.
 * The rec queues fill from AddInput. The play queues are drained by Update, at most one entry per
 * queue per call. The keep queues hold a second copy of everything fed through AddPlayX, AddPlayY
 * and AddPlayA, so Retry can refill the play queues. Start and Stop gate both recording and
 * playback, and GetInstance lazily creates the one shared instance.
 */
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
    class InputRecord
    {
        static InputRecord inputRecord;
        
        /// <summary>
        /// AddInput appends exactly one entry to each of these three per call, so their counts stay
        /// equal and GetRecQueCount can read any one of them.
        /// </summary>
        Queue<byte> recaButQue;
        Queue<short> recleftxStcQue;
        Queue<short> recleftyStcQue;
        
        /// <summary>
        /// Playback queues. Update drains them, ResetPlay empties them and Retry refills them from
        /// the keep queues.
        /// </summary>
        Queue<byte> playaButQue;
        Queue<short> playleftxStcQue;
        Queue<short> playleftyStcQue;

        /// <summary>
        /// Update never touches these copies, so a replay can be restarted with Retry any number of
        /// times until ResetKeep clears them.
        /// </summary>
        Queue<byte> keepaButQue;
        Queue<short> keepleftxStcQue;
        Queue<short> keepleftyStcQue;

        /// <summary>
        /// The replayed stick values after scaling by 0.01, and the A state of this and the
        /// previous Update, where 1 means pressed.
        /// </summary>
        float nowLx, nowLy;
        byte nowA, lastA;
        /// <summary>
        /// Set by Start and cleared by Stop. While it is false, AddInput records nothing and Update
        /// leaves the replayed values and markers where they are.
        /// </summary>
        bool isStart;

        MyTexture2D stick, aButton;

        public static InputRecord GetInstance()
        {
            if (inputRecord == null)
            {
                inputRecord = new InputRecord();
            }

            return inputRecord;
        }

        InputRecord()
        {
            recaButQue = new Queue<byte>(1);
            recaButQue.Clear();
            recleftxStcQue = new Queue<short>(1);
            recleftxStcQue.Clear();
            recleftyStcQue = new Queue<short>(1);
            recleftyStcQue.Clear();

            playaButQue = new Queue<byte>(1);
            playaButQue.Clear();
            playleftxStcQue = new Queue<short>(1);
            playleftxStcQue.Clear();
            playleftyStcQue = new Queue<short>(1);
            playleftyStcQue.Clear();

            keepaButQue = new Queue<byte>(1);
            keepaButQue.Clear();
            keepleftxStcQue = new Queue<short>(1);
            keepleftxStcQue.Clear();
            keepleftyStcQue = new Queue<short>(1);
            keepleftyStcQue.Clear();

            nowLx = 0;
            nowLy = 0;
            nowA = 0; lastA = 0;
            isStart = false;

            // The stick marker rests at (120, 620) and the A button's released scale is 0.5.
            // Update offsets from these values, and ResetPlay and Retry put them back.
            stick = new MyTexture2D(TextureName.TitleName, 448, 416, 96, 96);
            stick.PosX = 120;
            stick.PosY = 620;
            aButton = new MyTexture2D(TextureName.Word, 896, 768, 128, 128);
            aButton.PosX = 250;
            aButton.PosY = 620;
            aButton.SclX = 0.5f;
            aButton.SclY = 0.5f;
        }

        public void Update()
        {
            if (isStart)
            {
                // Saved before the dequeue so GetLastA reports the previous Update's A, letting a
                // caller compare it with GetNowA to find the press frame.
                lastA = nowA;

                // Each queue is checked on its own. Once a queue runs dry, its last value is kept,
                // so the replay holds its final recorded frame.
                if (playaButQue.Count > 0)
                {
                    nowA = playaButQue.Dequeue();
                }
                if (playleftxStcQue.Count > 0)
                {
                    // Stored values are hundredths: a recorded 75 replays as 0.75.
                    nowLx = (float)playleftxStcQue.Dequeue() * 0.01f;
                }
                if (playleftyStcQue.Count > 0)
                {
                    nowLy = (float)playleftyStcQue.Dequeue() * 0.01f;
                }

                // Only the value 1 counts as pressed. The button is drawn larger while it is held.
                if (nowA == 1)
                {
                    aButton.SclX = 0.75f;
                    aButton.SclY = 0.75f;
                }
                else
                {
                    aButton.SclX = 0.5f;
                    aButton.SclY = 0.5f;
                }

                // The marker moves 25 pixels per unit. With nowLx 0.75, PosX is 120 + 18.75 =
                // 138.75. Y is subtracted, so a positive stick Y moves the marker up the screen.
                stick.PosX = 120 + nowLx * 25;
                stick.PosY = 620 - nowLy * 25;
            }
        }

        public void AddInput(short _lx, short _ly, bool _a)
        {
            if (isStart)
            {
                // A dead zone: any value from -20 to 20 is stored as 0. For example, 15 records as
                // 0 and -21 records as -21.
                if (_lx > 20 || _lx < -20)
                {
                    recleftxStcQue.Enqueue(_lx);
                }
                else
                {
                    recleftxStcQue.Enqueue(0);
                }
                if (_ly > 20 || _ly < -20)
                {
                    recleftyStcQue.Enqueue(_ly);
                }
                else
                {
                    recleftyStcQue.Enqueue(0);
                }
                if (_a)
                {
                    recaButQue.Enqueue(1);
                }
                else
                {
                    recaButQue.Enqueue(0);
                }
            }
        }

        public void Start()
        {
            isStart = true;
        }

        public void Stop()
        {
            isStart = false;
        }

        /// <summary>
        /// These getters return the live queues rather than copies, so a caller that dequeues from
        /// them empties the recording itself.
        /// </summary>
        public Queue<short> GetRecLeftXQue()
        {
            return recleftxStcQue;
        }

        public Queue<short> GetRecLeftYQue()
        {
            return recleftyStcQue;
        }

        public Queue<byte> GetRecAQue()
        {
            return recaButQue;
        }

        public int GetRecQueCount()
        {
            return recaButQue.Count;
        }

        /// <summary>
        /// AddPlayX, AddPlayY and AddPlayA must be called equally often, because Retry walks all
        /// three keep queues by the X queue's length.
        /// </summary>
        public void AddPlayX(short _x)
        {
            playleftxStcQue.Enqueue(_x);
            keepleftxStcQue.Enqueue(_x);
        }

        public void AddPlayY(short _y)
        {
            playleftyStcQue.Enqueue(_y);
            keepleftyStcQue.Enqueue(_y);
        }

        public void AddPlayA(byte _a)
        {
            playaButQue.Enqueue(_a);
            keepaButQue.Enqueue(_a);
        }

        /// <summary>
        /// Empties the pending playback and returns the replayed values and markers to rest. The
        /// keep copies are left alone.
        /// </summary>
        public void ResetPlay()
        {
            playleftxStcQue.Clear();
            playleftyStcQue.Clear();
            playaButQue.Clear();

            nowLx = 0;
            nowLy = 0;
            nowA = 0;
            lastA = 0;

            stick.PosX = 120;
            stick.PosY = 620;
            aButton.SclX = 0.5f;
            aButton.SclY = 0.5f;
        }

        public void ResetKeep()
        {
            keepleftxStcQue.Clear();
            keepleftyStcQue.Clear();
            keepaButQue.Clear();
        }

        public void ResetRec()
        {
            recleftxStcQue.Clear();
            recleftyStcQue.Clear();
            recaButQue.Clear();
        }

        /// <summary>
        /// Does nothing when no replay was kept. Otherwise it replaces whatever playback is pending
        /// with the full kept sequence, starting again from its first frame.
        /// </summary>
        public void Retry()
        {
            if (keepleftxStcQue.Count > 0)
            {
                ResetPlay();

                short[] lx = keepleftxStcQue.ToArray();
                short[] ly = keepleftyStcQue.ToArray();
                byte[] a = keepaButQue.ToArray();

                for (int i = 0; i < lx.Length; i++)
                {
                    playleftxStcQue.Enqueue(lx[i]);
                    playleftyStcQue.Enqueue(ly[i]);
                    playaButQue.Enqueue(a[i]);
                }

                stick.PosX = 120;
                stick.PosY = 620;
                aButton.SclX = 0.5f;
                aButton.SclY = 0.5f;
            }
        }

        public void SetSelectSpeedWord(GameSpeed _s)
        {

        }

        /// <summary>
        /// Each call draws a fixed frame and base at the stick's rest position, then the moving
        /// stick marker and the A button on top of them.
        /// </summary>
        public void Draw2D()
        {
            //ƒXƒeƒBƒbƒN‚ÌŽ~‚ß²
            MyTexture2D stickFrame = new MyTexture2D(TextureName.TitleName, 160, 384, 128, 128);
            stickFrame.PosX = 120;
            stickFrame.PosY = 620;
            stickFrame.Alpha = 100;
            stickFrame.SclX = 0.7f;
            stickFrame.SclY = 0.7f;
            stickFrame.Draw();

            MyTexture2D leftStick = new MyTexture2D(TextureName.TitleName, 288, 416, 128, 128);
            leftStick.Position = stickFrame.Position;
            leftStick.SclX = 0.8f;
            leftStick.SclY = 0.8f;
            leftStick.Draw();

            stick.Draw();
            aButton.Draw();
        }

        public float GetNowLx()
        {
            return nowLx;
        }

        public float GetNowLy()
        {
            return nowLy;
        }

        /// <summary>
        /// Reports the current replayed A: any stored value other than 1 reads as not pressed.
        /// </summary>
        public bool GetNowA()
        {
            if (nowA == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool GetLastA()
        {
            if (lastA == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
