// The example host: does Unity's part for the main menu. It builds the scene from prefabs, then
// reads commands from standard input and prints the scene and its shown texts after each.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The main-menu scene as the Editor would lay it out.</summary>
public class MainMenuScene
{
    /// <summary>
    /// The controller that the daily button's Load message and the menu prefabs below are wired to.
    /// </summary>
    public DailyController daily;
    public Transform anchor;
    public tk2dUIItem dailyButton;
    public SettingsMenuController settingsPrefab;

    /// <summary>
    /// Wires the scene the way the Editor's inspector would: each prefab reference is created with
    /// Prefab.Create and stored on the controller or menu that spawns it.
    /// </summary>
    public static MainMenuScene Build()
    {
        var scene = new MainMenuScene();
        scene.anchor = new GameObject("Anchor").transform;

        scene.daily = new GameObject("Main").AddComponent<DailyController>();
        scene.daily.gameObject.AddComponent<MainController>();
        // GameController.ShakeScreen moves this anchor, so shaking the screen shifts every menu
        // that is parented to it.
        scene.daily.gameObject.AddComponent<GameController>().scalerAnchor = scene.anchor;
        scene.daily.mainAnchor = scene.anchor;
        scene.daily.UsernameMenuPrefab = Prefab.Create<UsernameMenuController>().gameObject;
        scene.daily.ErrorMenuPrefab = Prefab.Create<DailyErrorController>().gameObject;
        DailyResultMenuController results = Prefab.Create<DailyResultMenuController>();
        // The scroll area measures the content object, so it is pointed at the result menu's own
        // content transform.
        results.scrollUI.contentContainer = results.content.gameObject;
        results.resultItemPrefab = Prefab.Create<ResultItemController>().gameObject;
        scene.daily.dailyResultMenuPrefab = results.gameObject;

        scene.dailyButton = new GameObject("DailyButton").AddComponent<tk2dUIItem>();
        // UIUtility.ToggleButtons finds buttons by this tag and then reads their BoxCollider, so a
        // tagged object needs the collider added on the next line.
        scene.dailyButton.gameObject.tag = "button";
        scene.dailyButton.gameObject.AddComponent<BoxCollider>();
        scene.dailyButton.sendMessageTarget = scene.daily.gameObject;
        // A click sends the message Load to the Main object, which carries the DailyController.
        scene.dailyButton.SendMessageOnClickMethodName = "Load";

        // These managers set their Instance in Awake, so they must exist before any menu calls
        // LoadManager.Instance and similar.
        new GameObject("DailyTasksManager").AddComponent<DailyTasksManager>();
        new GameObject("LoadManager").AddComponent<LoadManager>();
        new GameObject("Pool").AddComponent<SpawnPool>();

        scene.settingsPrefab = Prefab.Create<SettingsMenuController>();
        scene.settingsPrefab.statisticsMenuPrefab = Prefab.Create<StatisticsMenuController>().gameObject;
        return scene;
    }

    /// <summary>Opens the settings menu under the anchor, as the main menu's button does.</summary>
    public SettingsMenuController OpenSettings()
    {
        SettingsMenuController settings = UnityEngine.Object.Instantiate(settingsPrefab);
        settings.transform.parent = anchor;
        // 3000 is the same off-screen height that the shown menus slide back to when they close.
        settings.transform.localPosition = new Vector3(0, 3000, 0);
        settings.Display();
        return settings;
    }

    /// <summary>Clicks the newest active UI item of that name.</summary>
    public static bool Click(string name)
    {
        // With several items of one name, the last one that Engine.Find yields is clicked.
        tk2dUIItem item = Engine.Find<tk2dUIItem>().LastOrDefault(i => i.name == name);
        if (item != null) item.SimulateClick();
        return item != null;
    }

    public static void Main()
    {
        // No request may leave this machine: without a proxy setting, requests go to the server
        // stand-in's default port.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:8765");
        // Saved preferences go to a prefs folder under the working directory.
        Application.persistentDataPath = Path.Combine(Environment.CurrentDirectory, "prefs");
        // 1080 by 1920 gives a ratio of 1.778, so UIUtility.GetScreenHeight is 1280 × 1.778 ≈
        // 2275.6, GetScreenOffset is about 0 and GetIphoneType is other.
        Screen.width = 1080;
        Screen.height = 1920;
        MainMenuScene scene = Build();
        // Two seconds of game time let Awake, Start and the 0.5-second slide-ins finish before the
        // first print.
        Engine.Run(2);
        Print();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting at the first space only keeps the rest whole: "type Ann Lee" gives the
            // argument "Ann Lee".
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click": if (!Click(argument)) Console.WriteLine("no active item named " + argument); break;
                case "type":
                    tk2dUITextInput input = Engine.Find<tk2dUITextInput>().LastOrDefault();
                    if (input != null) input.Text = argument;
                    else Console.WriteLine("no active text input");
                    break;
                case "settings": scene.OpenSettings(); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                // The argument is parsed with the current culture, and an empty or non-numeric
                // argument throws a FormatException that nothing here catches.
                case "wait": Engine.Run(float.Parse(argument)); break;
                // A blank line, like an unknown command, skips the two-second run and the print.
                case "": continue;
                default: Console.WriteLine("commands: click NAME, type TEXT, settings, pause, resume, wait SECONDS"); continue;
            }
            Engine.Run(2);
            Print();
        }
    }

    static void Print()
    {
        Console.WriteLine("== scene: " + SceneManager.GetActiveScene().name);
        // Empty texts are left out, and line breaks become " | " so that each text prints on one
        // line.
        foreach (tk2dTextMesh text in Engine.Find<tk2dTextMesh>().Where(t => t.text != ""))
            Console.WriteLine("   " + text.transform.parent.name + "/" + text.name + ": " + text.text.Replace("\n", " | "));
    }
}
