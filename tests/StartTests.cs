using GamepadHook;
using Ninja360;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class StartTests
    {
        public StartTests()
        {
            GameHost.Start();
        }

        [Fact]
        public void StartOnTheTitleGoesToTheStageSelect()
        {
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.Title, 600));
            GameHost.Push(PadInput.Start);
            Assert.True(GameHost.Until(() => GameHost.Menu == MenuState.StageSelect, 600));
        }
    }
}
