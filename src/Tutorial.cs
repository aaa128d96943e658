using Microsoft.Xna.Framework.Input;

using Xclna.Xna.Animation;

namespace Ninja360
{
    // ▼チュートリアルクラス ---------------------------------------------------------
    class Tutorial
    {
        /// <summary>
        /// The frame, word, button and Next textures are all cut from shared sheets; only the
        /// source rectangles change as the tutorial advances.
        /// </summary>
        private MyTexture2D frame;
        private MyTexture2D word;
        private MyTexture2D next;
        private MyTexture2D button;

        private StageID stage;
        /// <summary>
        /// Index of the current tutorial page, from 0 to 14. Next() raises it and Reset() sets it
        /// back to 0.
        /// </summary>
        private byte state;


        /// <summary>
        /// A single shared instance keeps the page and stage across calls. Call Reset() to start
        /// over from the first page.
        /// </summary>
        static Tutorial tutorial;
        public static Tutorial GetInstance()
        {
            if (tutorial == null)
            {
                tutorial = new Tutorial();
            }

            return tutorial;
        }

        /// <summary>
        /// Layout differs by language because the Next label's source rectangle and width differ.
        /// The button and label offsets are tuned so they sit side by side.
        /// </summary>
        private Tutorial()
        {
            stage = StageID.Tutorial01;

            frame = new MyTexture2D(TextureName.Tutorial, 0, 0, 1024, 128); // 黒枠。
            frame.PosX = 640;
            frame.PosY = 100;

            word = new MyTexture2D(TextureName.Tutorial, 0, 130, 1024, 60); // 文字。
            word.Position = frame.Position;

            if (Game1.GetObject.IsJapan)
            {
                next = new MyTexture2D(TextureName.Word, 128, 512, 64, 64); // Next直書き。
                next.PosX = 1050;
                next.PosY = 120;
                next.SclX = 0.5f;
                next.SclY = 0.5f;

                button = new MyTexture2D(TextureName.Word, 384, 896, 128, 128); // ボタン。
                button.PosX = 1020;
                button.PosY = 120;
                button.SclX = 0.25f;
                button.SclY = 0.25f;
            }
            else
            {
                next = new MyTexture2D(TextureName.Word, 256, 256, 128, 64); // Next直書き。
                next.PosX = 1055;
                next.PosY = 120;
                next.SclX = 0.4f;
                next.SclY = 0.5f;

                button = new MyTexture2D(TextureName.Word, 384, 896, 128, 128); // ボタン。
                button.PosX = 1015;
                button.PosY = 120;
                button.SclX = 0.22f;
                button.SclY = 0.22f;
            }
        }

        /// <summary>
        /// Returns 0 when nothing happens, 1 when X is pressed on a text-only page, 2 when B is
        /// pressed on a page that moves to the next tutorial stage (stage has already been
        /// incremented), and 3 when B is pressed on the last page (14).
        /// </summary>
        public int Update(MyGamePad _pad)
        {
            // X is checked first, so if X and B are pushed in the same frame, B is ignored.
            if (_pad.GetButtonPush(PadButton.X))
            {
                // Which pages wait for X and which wait for B differ by language, because the two
                // text sheets break the lines onto different pages.
                if (Game1.GetObject.IsJapan)
                {
                    switch (state)
                    {
                        case 0: return 1;
                        case 1: return 1;
                        case 2: return 1;
                        case 4: return 1;
                        case 5: return 1;
                        case 9: return 1;
                        case 10: return 1;
                        case 11: return 1;
                        case 12: return 1;
                        case 13: return 1;
                    }
                }
                else
                {
                    switch (state)
                    {
                        case 0: return 1;
                        case 1: return 1;
                        case 2: return 1;
                        case 4: return 1;
                        case 5: return 1;
                        case 6: return 1;
                        case 10: return 1;
                        case 11: return 1;
                        case 12: return 1;
                        case 13: return 1;
                    }
                }
            }
            else if (_pad.GetButtonPush(PadButton.B))
            {
                if (Game1.GetObject.IsJapan)
                {
                    switch (state)
                    {
                        case 3:
                            // Incrementing the enum relies on the tutorial StageID values being
                            // consecutive, starting at Tutorial01.
                            stage++;
                            return 2;
                        case 6:
                            stage++;
                            return 2;
                        case 7:
                            stage++;
                            return 2;
                        case 8:
                            stage++;
                            return 2;
                        case 14: return 3;
                    }
                }
                else
                {
                    switch (state)
                    {
                        case 3:
                            stage++;
                            return 2;
                        case 7:
                            stage++;
                            return 2;
                        case 8:
                            stage++;
                            return 2;
                        case 9:
                            stage++;
                            return 2;
                        case 14: return 3;
                    }
                }

            }

            return 0;
        }

        /// <summary>
        /// The case number is the page being left. Each case moves the word rectangle down to the
        /// next strip of the sheet (30 or 60 pixels high) and switches the button graphic between
        /// the two cells at 256 and 384.
        /// </summary>
        public void Next()
        {
            if (Game1.GetObject.IsJapan)
            {
                switch (state)
                {
                    case 0:
                        word.StartY = 190;
                        word.Height = 30;
                        break;

                    case 1:
                        word.StartY = 220;
                        word.Height = 60;
                        break;

                    case 2:
                        // Height is not set here, so it keeps the 60 set by the previous page.
                        word.StartY = 280;
                        button.StartX = 256;
                        break;

                    case 3:
                        word.StartY = 340;
                        button.StartX = 384;
                        break;

                    case 4:
                        word.StartY = 400;
                        word.Height = 30;
                        break;

                    case 5:
                        word.StartY = 430;
                        word.Height = 60;
                        button.StartX = 256;
                        break;

                    case 6:
                        word.StartY = 520;
                        word.Height = 30;
                        break;

                    case 7:
                        word.StartY = 550;
                        break;

                    case 8:
                        word.StartY = 580;
                        word.Height = 60;
                        button.StartX = 384;
                        break;

                    case 9:
                        word.StartY = 640;
                        break;

                    case 10:
                        word.StartY = 700;
                        break;

                    case 11:
                        word.StartY = 760;
                        word.Height = 30;
                        break;

                    case 12:
                        word.StartY = 790;
                        word.Height = 60;
                        break;

                    case 13:
                        word.StartY = 850;
                        word.Height = 30;
                        button.StartX = 256;
                        break;

                    case 14:
                        break;
                }

                // State stops at 14, so extra calls on the last page change nothing.
                if (state != 14)
                {
                    state++;
                }
            }
            else
            {

                switch (state)
                {
                    case 0:
                        word.StartY = 190;
                        break;

                    case 1:
                        word.StartY = 250;
                        break;

                    case 2:
                        word.StartY = 310;
                        button.StartX = 256;
                        break;

                    case 3:
                        word.StartY = 370;
                        button.StartX = 384;
                        break;

                    case 4:
                        word.StartY = 430;
                        word.Height = 30;
                        break;

                    case 5:
                        word.StartY = 460;
                        word.Height = 60;
                        break;

                    case 6:
                        word.StartY = 520;
                        word.Height = 30;
                        button.StartX = 256;
                        break;

                    case 7:
                        word.StartY = 550;
                        word.Height = 60;
                        break;

                    case 8:
                        word.StartY = 610;
                        break;

                    case 9:
                        word.StartY = 670;
                        button.StartX = 384;
                        break;

                    case 10:
                        word.StartY = 730;
                        break;

                    case 11:
                        word.StartY = 790;
                        break;

                    case 12:
                        word.StartY = 850;
                        word.Height = 60;
                        break;

                    case 13:
                        word.StartY = 910;
                        word.Height = 30;
                        button.StartX = 256;
                        break;

                    case 14:
                        break;
                }

                if (state != 14)
                {
                    state++;
                }
            }
        }

        /// <summary>
        /// The word strip starts at y 130, the first 60-pixel block under the frame graphic, the
        /// same as in the constructor.
        /// </summary>
        public void Reset()
        {
            stage = StageID.Tutorial01;

            state = 0;
            word.StartY = 130;
            word.Height = 60;
            word.Position = frame.Position;
            button.StartX = 384;
        }

        /// <summary>
        /// Draw order sets the layering: the frame goes first, so the button, label and text are
        /// drawn on top of it.
        /// </summary>
        public void Draw2DAfter()
        {
            frame.Draw();
            button.Draw();
            next.Draw();
            word.Draw();
        }

        /// <summary>
        /// Holds the stage reached through B presses since the last Reset.
        /// </summary>
        public StageID NowStageID
        {
            get { return stage; }
        }
    }
}
