namespace Ninja360
{
    /// <summary>
    /// Singleton countdown shown before play: 3, 2, 1, one second each, a sound on every count.
    /// Reset must run before each showing; Update returns 1 once the count is over, else 0.
    /// </summary>
    class CountDown
    {
        MyTexture2D number;

        // 残りフレーム数
        int frame;

        private static CountDown countDown;
        public static CountDown GetInstance()
        {
            if (countDown == null)
            {
                countDown = new CountDown();
            }
            return countDown;
        }

        private CountDown()
        {
            // The digit is cut from the 64px digit cells of the word sheet, as BestTime does.
            number = new MyTexture2D(TextureName.Word, 0, 832, 64, 64);
            number.Position = WindowSize.HalfSize;
            number.SclX = 3;
            number.SclY = 3;
        }

        public int Update()
        {
            if (frame % 60 == 0)
            {
                Sound.GetObject().PlaySE(SeID.Don);
            }
            frame--;
            if (frame <= 0)
            {
                return 1;
            }
            return 0;
        }

        public void Reset()
        {
            frame = 180;
        }

        public void Draw2D()
        {
            // 180..121 shows 3, 120..61 shows 2, 60..1 shows 1.
            number.StartX = (frame + 59) / 60 * 64;
            number.Draw();
        }
    }
}
