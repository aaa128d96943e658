/*
 * Each Start call launches its own thread. That thread calls the given code forever with the
 * game's current GameTime, sleeping 1 ms between calls.
 */
using System.Threading;
using Microsoft.Xna.Framework;
 
namespace Ninja360
{
  /// <summary>
  /// ThreadCodeデリゲート
  /// </summary>
  public delegate void ThreadCode(GameTime gameTime);

  /// <summary>
  /// ThreadCodeを更新スレッドとは別のスレッドで繰り返し呼ぶ
  /// </summary>
  class ThreadsPool
  {
    public void Start(ThreadCode _code)
    {
      Thread thread = new Thread(() =>
      {
        while (true)
        {
          _code(Game1.GetObject.GameTime);
          Thread.Sleep(1);
        }
      });
      // As a background thread, the loop never stops and does not keep the process alive.
      thread.IsBackground = true;
      thread.Start();
    }
  }
}
