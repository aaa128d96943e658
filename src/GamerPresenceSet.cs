using Microsoft.Xna.Framework.GamerServices;

namespace Ninja360 {
    class GamerPresenceSet {
        /// <summary>
        /// Packs clear counts into the presence value: rank*10000 + priority*100 + cleared. E.g. 5,
        /// 12, 30 gives 51230. State 0 counts in all three, 1 in two, 2 only in cleared.
        /// </summary>
        public static void SetScore() {
            if (Gamer.SignedInGamers[MyGamePad.Index] != null && Gamer.SignedInGamers[MyGamePad.Index].IsSignedInToLive) {
                int rank = 0;
                int priority = 0;
                int cleared = 0;
                ClearState state = ClearState.GetInstance();
                for (StageID s = StageID.Stage001; (int)s < (int)StageID.StageNum; ++s) {
                    switch (state.GetClearState(s)) {
                        case 0: { ++rank; ++priority; ++cleared; break; }
                        case 1: { ++priority; ++cleared; break; }
                        case 2: { ++cleared; break; }
                    }
                }
                Gamer.SignedInGamers[MyGamePad.Index].Presence.PresenceValue = rank * 10000 + priority * 100 + cleared;
                Gamer.SignedInGamers[MyGamePad.Index].Presence.PresenceMode = GamerPresenceMode.Multiplayer;
            }
        }
    }
}
