/*
 * Drives the example through Program.Start and Program.Command as typed lines would, then checks
 * the scene, objects, PlayerPrefs and printed output. The engine, PlayerPrefs, GameControllers and
 * the console are static, so the assembly attribute runs the tests one at a time. The helpers
 * advance past the splash, and Game also starts a new game, before each test's own commands.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CarsBattleRoyal;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example afresh, with no save, and gives it commands as a user does.
public class GameTests
{
    /// <summary>
    /// Collects everything printed, Debug and "Opens" lines included.
    /// </summary>
    private readonly StringWriter _output = new StringWriter();

    /// <summary>
    /// DeleteAll comes before Start so that Engine.Start's PlayerPrefs.Read finds the emptied file,
    /// and SetOut comes first so the splash's load line is caught.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(_output);
        Program.Start();
    }

    /// <summary>
    /// Returns all output since the test began, not only these commands'.
    /// </summary>
    private string Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
        return _output.ToString();
    }

    /// <summary>
    /// 125 frames; the splash has handed over to the menu by 1.5 s.
    /// </summary>
    private void Menu() => Run("wait 2.5");

    /// <summary>
    /// The 0.1 s lets the requested scene load at a frame's end.
    /// </summary>
    private void Game() => Run("wait 2.5", "call MenuController StartGame", "wait 0.1");

    /// <summary>
    /// Throws where the object is missing or hidden, since Find then gives null.
    /// </summary>
    private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Names of the shown spawn and trigger points, used to compare which come back after a reload.
    /// </summary>
    private static string Points() => string.Join(" ", GameObject.FindGameObjectsWithTag("SpawnPoint").Concat(GameObject.FindGameObjectsWithTag("TriggerPoint")).Select(o => o.name));

    private static int Shown(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    [Fact]
    public void GameStateChangeHandsOnTheOldAndNewStateAndKeepsTheOld()
    {
        // Set before subscribing, so the handler hears only the Settings change.
        GameControllers.GameState = GameState.MainMenu;
        (GameState, GameState) heard = default;
        Action<GameState, GameState> handler = (lastState, newState) => heard = (lastState, newState);
        GameControllers.OnGameStateChanged += handler;
        GameControllers.GameState = GameState.Settings;
        // The event is static, so the handler is removed before later tests change the state.
        GameControllers.OnGameStateChanged -= handler;
        Assert.Equal((GameState.MainMenu, GameState.Settings, GameState.MainMenu), (heard.Item1, heard.Item2, GameControllers.LastState));
    }

    [Fact]
    public void SplashFillsTheBarThenLoadsTheMenu()
    {
        // 25 frames in, the bar is about half full.
        Run("wait 0.5");
        Assert.InRange(Get<Image>("LoadingBar").fillAmount, 0.3f, 0.7f);
        Run("wait 1");
        Assert.Equal("MenuScene", Engine.scene);
    }

    [Fact]
    public void NewGameLoadsTheGameSceneAndKeepsTheMenuController()
    {
        Game();
        Assert.Equal("GameScene", Engine.scene);
        // Built in the menu scene, yet it outlives the load.
        Assert.NotNull(GameObject.Find("MenuController"));
    }

    [Fact]
    public void GameShowsTenSpawnPointsAndNoTriggerPointAndNeedsTen()
    {
        Game();
        Assert.Equal((10, 0), (Shown("SpawnPoint"), Shown("TriggerPoint")));
        // A scene holding only an InstanceManager and nine or ten spawn points: nine are all
        // hidden and print the warning, ten all stay shown.
        foreach (int count in new[] { 9, 10 })
        {
            Engine.Start(new[] { "Points" }, _ =>
            {
                new GameObject("InstanceManager").AddComponent<InstanceManager>();
                for (int i = 0; i < count; i++)
                {
                    new GameObject("SpawnPoint" + i) { tag = "SpawnPoint" };
                }
            });
            // One frame runs the manager's Awake and Start.
            Engine.Frame();
            Assert.Equal(count == 10 ? 10 : 0, Shown("SpawnPoint"));
        }
        // Exactly once, from the nine-point round; the twelve-point game scene printed none.
        Assert.Single(_output.ToString().Split('\n'), l => l.Contains("Need much more"));
    }

    [Fact]
    public void FindingASurvivorCountsAndShowsGameSavedAndTheLastEndsTheRun()
    {
        Game();
        // The count of survivals drops from 10 to 9.
        Run("call Player SurvivalFind", "wait 0.1");
        Assert.Equal(("Survivals Find: 1", "Game Saved", 9),
            (Get<Text>("SurvivalText").text, Get<Text>("SavedText").text, Get<SurvivalController>("Player").survivals));
        // Seven seconds later the saved message is blanked.
        Run("wait 7");
        Assert.Equal(" ", Get<Text>("SavedText").text);
        // With one left, the next find is the last: it ends in GameOverScene and removes the saved
        // key.
        Get<SurvivalController>("Player").survivals = 1;
        Run("call Player SurvivalFind", "wait 0.1");
        Assert.Equal(("GameOverScene", false), (Engine.scene, PlayerPrefs.HasKey("survival")));
    }

    [Fact]
    public void TriggerCheckShowsTriggerCountMoreTriggerPoints()
    {
        Game();
        // A pick that falls on a shown point ends the call early.
        Run("call Player TriggerCheck");
        int shown = Shown("TriggerPoint");
        // TriggerCount is 2, so one or two points are shown.
        Assert.InRange(shown, 1, 2);
        Run("call Player TriggerCheck");
        Assert.InRange(Shown("TriggerPoint"), shown, shown + 2);
        // A destroyed point is passed over, and a find still saves the run.
        GameObject.Destroy(Engine.Objects.First(o => o.tag == "TriggerPoint"));
        // With one of six points gone, four more checks bring the five that remain into view.
        string output = Run("call Player TriggerCheck", "call Player TriggerCheck", "call Player TriggerCheck", "call Player TriggerCheck", "call Player SurvivalFind");
        // Debug.LogError would have printed "Error" for any exception thrown inside a called
        // method.
        Assert.Equal((5, 5, false), (Shown("TriggerPoint"), PlayerPrefsX.GetBoolArray("TriggerPoints").Count(b => b), output.Contains("Error")));
    }

    [Fact]
    public void SaveKeepsTheRunAndDeleteClearsIt()
    {
        Game();
        // The rotation is still the default (0, 0, 0, 1).
        Run("move Player 1 2.5 3", "call Player TriggerCheck", "call SaveManager Save");
        Assert.Equal((new Vector3(1, 2.5f, 3), new Quaternion(0, 0, 0, 1)), (PlayerPrefsX.GetVector3("PlayerPosition"), PlayerPrefsX.GetQuaternion("PlayerRotation")));
        Assert.Equal((10, Shown("TriggerPoint")), (PlayerPrefsX.GetBoolArray("SpawnPoints").Count(b => b), PlayerPrefsX.GetBoolArray("TriggerPoints").Count(b => b)));
        Assert.Equal((10, 0, 2), (PlayerPrefs.GetInt("survival"), PlayerPrefs.GetInt("survivalF"), PlayerPrefs.GetInt("trigger")));
        Run("call SaveManager Delete");
        Assert.False(PlayerPrefs.HasKey("PlayerPosition"));
    }

    [Fact]
    public void AFindSavesTheRunThatContinueBringsBackAfterARestart()
    {
        Menu();
        Assert.Null(GameObject.Find("Continue"));
        // Position, rotation and TriggerCount are set away from their defaults before the find, so
        // the reload proves each was saved.
        Run("call MenuController StartGame", "wait 0.1", "move Player 4 0 7", "call Player TriggerCheck");
        GameObject.Find("Player").transform.rotation = new Quaternion(0, 0.6f, 0, 0.8f);
        Get<InstanceManager>("InstanceManager").TriggerCount = 3;
        Run("call Player SurvivalFind");
        string points = Points();
        // Restarts the engine as a relaunch would: all objects go and PlayerPrefs are reread from
        // the file.
        Program.Start();
        Menu();
        Assert.NotNull(GameObject.Find("Continue"));
        Run("call MenuController StartSavedGame", "wait 0.1");
        Transform player = GameObject.Find("Player").transform;
        SurvivalController survival = player.GetComponent<SurvivalController>();
        Assert.Equal((points, new Vector3(4, 0, 7), new Quaternion(0, 0.6f, 0, 0.8f), 9, 1, 3),
            (Points(), player.position, player.rotation, survival.survivals, survival.survivalFind, Get<InstanceManager>("InstanceManager").TriggerCount));
    }

    [Fact]
    public void FuelPickupsShowByTwoInThreeAndTheTankDrainsToTheGameOver()
    {
        Menu();
        int shown = 0;
        // Thirty loads of four pickups each give 120 chances; 60 to 100 shown fits about two in
        // three, or 80.
        for (int i = 0; i < 30; i++)
        {
            SceneManager.LoadScene(1);
            Run("wait 0.1");
            shown += Shown("SpawnPointFuel");
        }
        Assert.InRange(shown, 60, 100);
        Run("wait 5");
        // About 5 s after the last load, one unit has gone.
        Assert.Equal((99, 100), (Get<Slider>("FuelSlider").value, Get<Slider>("FuelSlider").maxValue));
        Run("wait 495");
        // At about 500 s the tank is empty, the Panel is shown and the HUD hidden.
        Assert.Equal((0, true, false), (Get<Slider>("FuelSlider").value, GameObject.Find("Panel") != null, GameObject.Find("HUD") != null));
    }

    [Fact]
    public void EnteringAFuelPickupFillsTheTankAndLeavingRemovesIt()
    {
        Game();
        GameObject pickup = Engine.Objects.First(o => o.tag == "SpawnPointFuel");
        // Pickups may start hidden, and the enter command can only find an active one.
        pickup.SetActive(true);
        // After 10 s the tank is below full, so the refill is visible.
        Run("wait 10", $"enter {pickup.name} Player");
        Assert.Equal(100, Get<Slider>("FuelSlider").value);
        Run($"exit {pickup.name} Player");
        // A destroyed object compares equal to null.
        Assert.True(pickup == null);
    }

    [Fact]
    public void DraggingTheVolumeSetsTheLevelBetweenMinus80And0()
    {
        Menu();
        AudioMixer mixer = (AudioMixer)typeof(IsActiveByPrefsController).GetField("_masterMixer", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Get<IsActiveByPrefsController>("Volume"));
        // Drags add up from a level of 0: -30 gives -30, or (80 - 30) / 80 = 62.5% shown as "62%";
        // a further -100 stops at -80, "0%"; a further +200 stops at 0, "100%".
        foreach ((string drag, int level, string shown) in new[] { ("-30", -30, "62%"), ("-100", -80, "0%"), ("200", 0, "100%") })
        {
            Run("drag Volume " + drag);
            mixer.GetFloat("MasterVolume", out float mixerLevel);
            Assert.Equal((level, level, shown), (PlayerPrefs.GetInt("MasterVolume"), (int)mixerLevel, Get<Text>("Volume").text));
        }
    }

    [Fact]
    public void MenuStatesPlayTheExitClipThenTheNewOneAndFadeTheBackground()
    {
        Menu();
        Animator animator = Get<Animator>("Menu");
        Assert.Equal(("MainMenu", 0f), (animator.state, Get<Image>("Menu").color.a));
        Run("call Menu Settings");
        // A change first plays the old state's exit clip.
        Assert.Equal("MainMenu 0", animator.state);
        Run("wait 1");
        // After the clips have run, the new state plays and the background is opaque.
        Assert.Equal(("Settings", 1f), (animator.state, Get<Image>("Menu").color.a));
        Run("call Menu MapSelect", "wait 1", "call Menu Quit", "wait 1", "call Menu Menu", "wait 1");
        Assert.Equal(("MainMenu", 0f), (animator.state, Get<Image>("Menu").color.a));
        Run("call Menu ToBackState", "wait 1");
        // ToBackState returns to LastState, which the move to MainMenu left at Quit.
        Assert.Equal((GameState.Quit, "Quit"), (GameControllers.GameState, animator.state));
        // Without an exit clip the new state's clip starts after a 0.5 s pause.
        animator.states.Remove("Quit 0");
        // Still in the pause at 0.4 s; the new clip has started by 0.6 s.
        Run("call Menu Settings", "wait 0.4");
        Assert.Equal("Quit", animator.state);
        Run("wait 0.2");
        Assert.Equal("Settings", animator.state);
    }

    [Fact]
    public void StartGameOpensTheLoadSceneThatLoadsTheSavedLevelOrTheGameScene()
    {
        Menu();
        // The word argument names the level the load scene goes to.
        Run("call Menu StartGame MenuScene");
        Assert.Equal("LoadScene", Engine.scene);
        // Partway through the load, the bar is partly filled.
        Run("wait 0.36");
        Assert.InRange(Get<Image>("LoadingBar").fillAmount, 0.2f, 0.8f);
        Run("wait 0.1");
        Assert.Equal("MenuScene", Engine.scene);
        PlayerPrefs.DeleteAll();
        // With no save, the load scene goes on to GameScene.
        SceneManager.LoadScene(3);
        Run("wait 0.5");
        Assert.Equal("GameScene", Engine.scene);
    }

    [Fact]
    public void PagesOpenAndQuitGameEndsTheRun()
    {
        Menu();
        // Command parses "true" and "false" into bools, which choose between the two social pages.
        string output = Run("call Menu OpenSocNetwork true", "call Menu OpenSocNetwork false", "call Menu OpenStore", "call Menu DeveloperPage");
        Assert.Contains("Opens " + GameContstants.FacebookPage, output);
        Assert.Contains("Opens " + GameContstants.VKPage, output);
        Assert.Contains("Opens " + GameContstants.GooglePlayPage, output);
        Assert.Contains("Opens " + GameContstants.DeveloperPageGooglePlay, output);
        // Application.Quit sets Engine.quit, which ends Main's read loop.
        Run("call Menu QuitGame");
        Assert.True(Engine.quit);
    }
}
