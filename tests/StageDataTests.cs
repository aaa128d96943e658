/*
 * Builds each stage from Stage001 to Tutorial05, skipping StageNum, and checks that its restart
 * position lies within 940 of the origin, that a floor lies less than 100 below it, and that it
 * has at least one coin, then resets the stage select.
 */
using Microsoft.Xna.Framework;
using Ninja360;
using Xunit;

namespace Tests
{
    public partial class GameTests
    {
        [Fact]
        public void R_EveryShippedStageHasAStartAFloorBelowItAndACoin()
        {
            GameHost.ToSelect();
            try
            {
                for (StageID id = StageID.Stage001; id <= StageID.Tutorial05; id++)
                {
                    if (id == StageID.StageNum)
                    {
                        continue;
                    }
                    // A fresh copy of id per pass gives each lambda a fixed stage.
                    StageID built = id;
                    GameHost.Do(() => Stage.GetInstance().CreateStage(built));
                    Assert.True(GameHost.Until(() => !Stage.GetInstance().IsCreate, 600), built + " was not built");
                    GameHost.Do(() =>
                    {
                        Stage stage = Stage.GetInstance();
                        Vector3 start = stage.GetRestartPosition();
                        Vector3 n;
                        PartsBase floor;
                        float? below = stage.HitCheckUnder(start, Vector3.Down, out n, out floor);
                        Assert.True(start.Length() < 940, built + ": start outside the edge");
                        // If no floor is hit, below is null and the comparison is false, so the
                        // assertion fails.
                        Assert.True(below < 100 && floor != null, built + ": no floor under the start");
                        Assert.True((short)GameHost.Private(stage, "itemNum") > 0, built + ": no coin");
                    });
                }
            }
            finally
            {
                // Resetting the stage select rebuilds its stage, and the wait lets that build
                // finish.
                GameHost.Do(() => StageSelect.GetInstance().Reset());
                GameHost.Until(() => !Stage.GetInstance().IsCreate, 600);
            }
        }
    }
}
