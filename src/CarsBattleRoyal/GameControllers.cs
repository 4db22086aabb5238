using System;

namespace CarsBattleRoyal
{
    public static class GameControllers
    {
        public static event Action<GameState, GameState> OnGameStateChanged;

        private static GameState _gameState;

        public static GameState LastState { get; private set; }

        public static GameState GameState
        {
            get { return _gameState; }
            set
            {
                // The old state is kept for ToBackState before the handlers hear of the change.
                LastState = _gameState;
                _gameState = value;
                OnGameStateChanged?.Invoke(LastState, _gameState);
            }
        }
    }
}
