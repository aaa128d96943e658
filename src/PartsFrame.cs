/*
 * A non-item frame part whose model is 8 plus _n and collision model 100 plus _n (for _n 2: 10 and
 * 102); each update saves the last position and spins by rotSpeed.
 */
namespace Ninja360
{
    class PartsFrame : PartsBase
    {
        public PartsFrame(int _n)
            : base((ModelName)(8 + _n))
        {
            colModel = (ModelName)(100 + _n);
            IsItem = false;
            IsOut = true;
        }
        public override void Update()
        {
            lastPos = position; // ひとつ前の位置を保管
            RotZ += rotSpeed; // 回転
        }
        public override void Draw()
        {
            Draw(false);
        }
        public override void Draw2()
        {
            Draw(false);
        }
    }
}
