// The example: plays the Unity editor's scenes and the player's input. It builds each scene of the
// build order in code and reads one command a line (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CarsBattleRoyal;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The build order: Engine.Start loads index 0, and SceneManager.LoadScene(int) picks by this
    /// index, so 1 is GameScene and 3 is LoadScene. Build has no case for GameOverScene, so that
    /// scene loads with no objects.
    /// </summary>
    private static readonly string[] Scenes = { "SplashScene", "GameScene", "MenuScene", "LoadScene", "GameOverScene" };

    public static void Main()
    {
        Start();
        string line;
        // Stops at the end of input or once Application.Quit has set Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start() => Engine.Start(Scenes, Build);

    public static void Command(string line)
    {
        // Runs of spaces count as one, and an empty line leaves no word, so FirstOrDefault gives
        // null and the line falls to the default case.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find sees active objects only, so a hidden or missing name leaves null and the guarded
        // cases below are skipped.
        GameObject target = a.Length > 1 ? GameObject.Find(a[1]) : null;
        GameObject other = a.Length > 2 ? GameObject.Find(a[2]) : null;
        switch (a.FirstOrDefault())
        {
            case "wait" when a.Length == 2:
                // Runs whole frames of 0.02 s, rounded, so "wait 2.5" is 125 frames; returning
                // here means no extra frame follows.
                Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                return;
            case "look":
                Look();
                return;
            case "call" when target != null && a.Length >= 3:
                // Words after the method name become arguments: "true" or "false" turn into bool,
                // and any other word stays a string, numbers included.
                object[] args = a.Skip(3).Select(s => bool.TryParse(s, out bool b) ? b : (object)s).ToArray();
                // Send is false only where no component declares the method; a method that throws
                // still counts as found.
                if (!Engine.Send(target, a[2], args))
                    Console.WriteLine($"{a[1]} has no {a[2]}");
                break;
            case "drag" when target != null && a.Length == 3:
                // Only a horizontal delta is sent; a word that is not a number makes float.Parse
                // throw out of Command.
                Engine.Send(target, "OnDrag", new PointerEventData { delta = new Vector2(Number(a[2]), 0) });
                break;
            // The when guard covers both words. The second object's Collider is the argument, so
            // an object without one hands in null.
            case "enter" or "exit" when target != null && other != null:
                Engine.Send(target, a[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
                break;
            case "move" when target != null && a.Length == 5:
                target.transform.position = new Vector3(Number(a[2]), Number(a[3]), Number(a[4]));
                break;
            default:
                // Returns without a frame, so an unknown or guard-failing command leaves time
                // where it was.
                Console.WriteLine("Unknown command or object: " + line);
                return;
        }
        // The input lands in a frame, as it does in the player.
        Engine.Frame();
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Lists active objects in creation order, with the state of whichever UI parts each carries; a
    /// zero position is left out.
    /// </summary>
    private static void Look()
    {
        Console.WriteLine("[" + Engine.scene + "]");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeSelf))
        {
            string shows = "  " + o.name;
            if (o.GetComponent<Text>() is Text text)
                shows += $" \"{text.text}\"";
            if (o.GetComponent<Slider>() is Slider slider)
                shows += $" {slider.value}/{slider.maxValue}";
            if (o.GetComponent<Image>() is Image image)
                shows += $" fill {image.fillAmount:0.##} alpha {image.color.a:0.##}";
            if (o.GetComponent<Animator>() is Animator animator)
                shows += $" state {animator.state}";
            Vector3 p = o.transform.position;
            if (p.x != 0 || p.y != 0 || p.z != 0)
                shows += $" at ({p.x}, {p.y}, {p.z})";
            Console.WriteLine(shows);
        }
    }

    // Sets a serialized field, as the scene file does.
    private static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>
    /// An object made inactive is not found, awoken or started by the engine until something
    /// activates it.
    /// </summary>
    private static GameObject Make(string name, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The bar script and its Image share one object, and the Image is handed in through the
    /// private _loadingImage field.
    /// </summary>
    private static void LoadingBar<T>() where T : MonoBehaviour, new()
    {
        GameObject bar = Make("LoadingBar");
        Set(bar.AddComponent<T>(), "_loadingImage", bar.AddComponent<Image>());
    }

    /// <summary>
    /// Engine.Load calls this after the old scene's unkept objects are destroyed and before it
    /// wakes the new ones, so everything built here exists before any Awake runs.
    /// </summary>
    private static void Build(string scene)
    {
        Console.WriteLine("-- loads " + scene);
        switch (scene)
        {
            case "SplashScene":
                LoadingBar<LoadManager>();
                break;
            case "GameScene":
                GameObject player = Make("Player", "Player");
                player.AddComponent<Collider>();
                SurvivalController survival = player.AddComponent<SurvivalController>();
                survival.SurvivalUiText = Make("SurvivalText").AddComponent<Text>();
                survival.GameSavedUiText = Make("SavedText").AddComponent<Text>();
                fuelcontroller fuel = player.AddComponent<fuelcontroller>();
                fuel.fuelslider = Make("FuelSlider").AddComponent<Slider>();
                // Made inactive; the tests expect it found only once the tank has run dry.
                fuel.Panel = Make("Panel", active: false);
                fuel.HUD = Make("HUD");
                // SaveManager comes first: its execution order, not the scene's, starts it after the others.
                SaveManager save = Make("SaveManager").AddComponent<SaveManager>();
                InstanceManager instances = save.instanceManager = Make("InstanceManager").AddComponent<InstanceManager>();
                instances.TriggerCount = 2;
                // Twelve spawn points and six trigger points; with these counts a new game shows
                // ten spawn points and no trigger point, as the tests check.
                for (int i = 0; i < 12; i++)
                {
                    Make("SpawnPoint" + i, "SpawnPoint");
                }
                for (int i = 0; i < 6; i++)
                {
                    Make("TriggerPoint" + i, "TriggerPoint");
                }
                // Each pickup gets a trigger script to receive the enter and exit commands.
                for (int i = 0; i < 4; i++)
                {
                    GameObject pickup = Make("Fuel" + i, "SpawnPointFuel");
                    pickup.AddComponent<Collider>();
                    pickup.AddComponent<trigger>();
                }
                break;
            case "MenuScene":
                GameObject continueButton = Make("Continue");
                // The Continue object is made shown; the tests find it hidden when no run is
                // saved.
                Make("MenuController").AddComponent<MenuController>().SaveButton = continueButton;
                GameObject menu = Make("Menu");
                Animator animator = menu.AddComponent<Animator>();
                // Each menu state gets a 0.5 s clip and an exit clip, named with " 0", of 0.25 s.
                foreach (string state in new[] { "MainMenu", "Settings", "MapSelect", "Quit" })
                {
                    animator.states[state] = 0.5f;
                    animator.states[state + " 0"] = 0.25f;
                }
                Set(menu.AddComponent<MenuController1>(), "_background", menu.AddComponent<Image>());
                GameObject volume = Make("Volume");
                IsActiveByPrefsController control = volume.AddComponent<IsActiveByPrefsController>();
                Set(control, "_masterMixer", new AudioMixer());
                // The PlayerPrefs key and mixer parameter that the volume drag writes, both read
                // by the tests.
                Set(control, "_prefsName", "MasterVolume");
                Set(control, "_text", volume.AddComponent<Text>());
                break;
            case "LoadScene":
                LoadingBar<LoadGameScene>();
                break;
        }
    }
}
