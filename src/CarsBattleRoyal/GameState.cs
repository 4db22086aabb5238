namespace CarsBattleRoyal
{
    public enum GameState
    {
        // The state before the menu starts.
        None,
        MainMenu,
        Settings,
        MapSelect,
        LoadGame,
        EndGame,
        Quit
    }
}
