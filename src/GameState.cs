/*
 * Holds the game's current State and a replay flag in one shared instance. GetInstance creates it
 * on the first call, starting at State.Title with replay off.
 */
namespace Ninja360
{
    class GameState
    {
        static GameState gameState;

        State state;

        bool isReplay;

        GameState()
        {
            state = State.Title;

            isReplay = false;
        }

        public static GameState GetInstance()
        {
            if (gameState == null)
            {
                gameState = new GameState();
            }

            return gameState;
        }

        public void SetState(State _s)
        {
            state = _s;
        }

        public State NowState
        {
            get { return state; }
        }

        public bool IsReplay
        {
            get { return isReplay; }
            set { isReplay = value; }
        }

    }
}
