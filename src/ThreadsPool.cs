using Microsoft.Xna.Framework;
 
namespace Ninja360
{
  /// <summary>
  /// ThreadCodeデリゲート
  /// </summary>
  public delegate void ThreadCode(GameTime gameTime);
}
