using System.Collections.Generic;
using CarsBattleRoyal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void GameStateChangeHandsOnTheOldAndNewStateAndKeepsTheOld()
    {
        GameControllers.GameState = GameState.MainMenu;
        List<(GameState, GameState)> heard = new List<(GameState, GameState)>();
        void Handler(GameState lastState, GameState newState) => heard.Add((lastState, newState));
        GameControllers.OnGameStateChanged += Handler;
        GameControllers.GameState = GameState.Settings;
        GameControllers.OnGameStateChanged -= Handler;
        Assert.Equal(new[] { (GameState.MainMenu, GameState.Settings) }, heard);
        Assert.Equal(GameState.MainMenu, GameControllers.LastState);
    }
}
