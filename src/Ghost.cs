/*
 * Singleton that records one path and replays another as paired X/Y short queues. While started,
 * Add appends to the record queues. AddPlayX/AddPlayY fill the playback queues and also a kept
 * copy. Update takes one playback sample per frame, moves a shuriken billboard to it and spins it.
 * Retry rebuilds playback from the kept copy and returns the model to the first point. Both
 * recording and playback run only between Start and Stop. Draw3D shows the ghost only after a
 * stage clear, when the stage allows it, and outside the tutorial.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ninja360
{
    class Ghost
    {
        /// <summary>
        /// Record queues pair by index; Add is the only writer, so their counts stay equal.
        /// </summary>
        private Queue<short> recxQue;
        private Queue<short> recyQue;

        /// <summary>
        /// Playback queues, consumed by Update.
        /// </summary>
        private Queue<short> playxQue;
        private Queue<short> playyQue;

        /// <summary>
        /// Kept copies are never dequeued, which lets Retry replay the same path again.
        /// </summary>
        private Queue<short> keepxQue;
        private Queue<short> keepyQue;

        private bool isStart;

        private Billboard model;
        private static Ghost ghost;
        public static Ghost GetInstance()
        {
            if (ghost == null)
            {
                ghost = new Ghost();
            }
            return ghost;
        }

        private Ghost()
        {

            // A capacity of 1 is only the initial size; the queues grow as needed.
            this.recxQue = new Queue<short>(1);
            this.recxQue.Clear();
            this.recyQue = new Queue<short>(1);
            this.recyQue.Clear();

            this.playxQue = new Queue<short>(1);
            this.playxQue.Clear();
            this.playyQue = new Queue<short>(1);
            this.playyQue.Clear();

            this.keepxQue = new Queue<short>(1);
            this.keepxQue.Clear();
            this.keepyQue = new Queue<short>(1);
            this.keepyQue.Clear();

            model = new Billboard(TextureName.Shuriken);
            model.SclX = 0.6f;
            model.SclY = 0.6f;
        }



        public void Update()
        {
            if (this.isStart)
            {
                // X and Y are dequeued independently, so if their lengths differ one axis keeps
                // moving after the other stops. RotZ drops 10 degrees per X sample, a full turn
                // every 36 frames.
                if (playxQue.Count > 0)
                {
                    this.model.PosX = playxQue.Dequeue();
                    this.model.RotZ -= 10;
                }
                if (playyQue.Count > 0)
                {
                    this.model.PosY = playyQue.Dequeue();
                }
            }
        }

        public void Draw3D()
        {
            if (StageTime.GetInstance().IsNowStageClear == true)
            {
                if (Stage.GetInstance().IsDrawGhost == true)
                {
                    if (StageSelect.GetInstance().IsTutorial == false)
                    {
                        model.Draw(false);
                    }
                }
            }
        }

        /// <summary>
        /// X・Y座標を受け取り、キューに入れる
        /// </summary>
        public void Add(short _x,short _y)
        {
            // Samples passed while stopped are dropped, so Start must come before recording.
            if (this.isStart)
            {
                this.recxQue.Enqueue(_x);
                this.recyQue.Enqueue(_y);
            }
        }

        public void ResetRec()
        {
            this.recxQue.Clear();
            this.recyQue.Clear();

        }

        public void ResetPlay()
        {
            this.playxQue.Clear();
            this.playyQue.Clear();

        }
        public void ResetKeep()
        {
            this.keepxQue.Clear();
            this.keepyQue.Clear();

        }

        /// <summary>
        /// データ記録のスタート
        /// </summary>
        public void Start()
        {
            this.isStart = true;
        }

        public void Stop()
        {
            this.isStart = false;
        }

        public void SetStartPosition(short _x,short _y)
        {
            this.model.PosX = _x;
            this.model.PosY = _y;
        }

        /// <summary>
        /// 記録してあるＸ座標キューを返す
        /// </summary>
        public Queue<short> GetRecX()
        {
            // Returns the live queue itself, so dequeuing it empties the recording.
            return this.recxQue;
        }
        /// <summary>
        /// 記録してあるY座標キューを返す
        /// </summary>
        public Queue<short> GetRecY()
        {
            return this.recyQue;
        }

        /// <summary>
        /// 記録した情報の数を返す
        /// </summary>
        public int GetRecQueCount()
        {
            // Counts X samples only, which equals Y because Add enqueues both.
            return this.recxQue.Count;
        }

        public void AddPlayX(short _x)
        {
           
               
                this.playxQue.Enqueue(_x);
                this.keepxQue.Enqueue(_x);
           

        }
        public void AddPlayY(short _y)
        {
          
                this.playyQue.Enqueue(_y);
                this.keepyQue.Enqueue(_y);
            

        }

        public void Retry()
        {
            // Only the X copy is tested. arrayY is read at every X index, so the kept Y queue must
            // be at least as long as the X one.
            if (this.keepxQue.Count > 0)
            {
                // Clears leftover playback first so the replay starts from the first kept sample.
                this.ResetPlay();

                short[] arrayX = this.keepxQue.ToArray();
                short[] arrayY = this.keepyQue.ToArray();

                for (int i = 0; i < arrayX.Length; i++)
                {
                    this.playxQue.Enqueue(arrayX[i]);
                    this.playyQue.Enqueue(arrayY[i]);
                }
                this.SetStartPosition(arrayX[0], arrayY[0]);
            }
        }

        
    }
}
