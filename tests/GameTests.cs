using GamepadHook;
using Microsoft.Xna.Framework;
using Ninja360;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test that needs the running game is a member of this one class (spread over several
    /// files), ordered by name; each starts from the stage select (GameHost.ToSelect).
    /// </summary>
    [TestCaseOrderer("Tests.ByName", "Tests")]
    public partial class GameTests
    {
        public GameTests()
        {
            GameHost.Start();
        }

        [Fact]
        public void J01_StartOnTheTitleGoesToTheStageSelect()
        {
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Title, 600));
            GameHost.Push(PadInput.Start);
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect, 600));
            // A second pad for the claimed slot leaves the player's pad as it is.
            GameHost.Do(() => new MyGamePad(PlayerIndex.One));
            Assert.Equal(PlayerIndex.One, GameHost.Call(() => MyGamePad.Index));
        }
    }
}
