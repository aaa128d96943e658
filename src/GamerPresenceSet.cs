using Microsoft.Xna.Framework.GamerServices;

namespace Ninja360 {
    class GamerPresenceSet {
        /// <summary>
        /// Packs clear counts into the presence value: gold*10000 + silver*100 + bronze. E.g. 5,
        /// 12, 30 gives 51230. State 0 counts in all three, 1 in two, 2 only in bronze.
        /// </summary>
        public static void SetScore() {
            if (Gamer.SignedInGamers[MyGamePad.Index] != null && Gamer.SignedInGamers[MyGamePad.Index].IsSignedInToLive) {
                int gold = 0;
                int silver = 0;
                int bronze = 0;
                ClearState state = ClearState.GetInstance();
                for (StageID s = StageID.Stage001; (int)s < (int)StageID.StageNum; ++s) {
                    switch (state.GetClearState(s)) {
                        case 0: { ++gold; ++silver; ++bronze; break; }
                        case 1: { ++silver; ++bronze; break; }
                        case 2: { ++bronze; break; }
                    }
                }
                Gamer.SignedInGamers[MyGamePad.Index].Presence.PresenceValue = gold * 10000 + silver * 100 + bronze;
                Gamer.SignedInGamers[MyGamePad.Index].Presence.PresenceMode = GamerPresenceMode.Multiplayer;
            }
        }
    }
}
