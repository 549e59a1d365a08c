// The start: plays the host's part (Unity is not here) and no more. It builds in code the objects of the game scene
// that the start needs, as the scene file would hold them, runs the engine stand-in's frames in real time, and takes
// one key name a line from standard input ("Space" presses Space for one frame, "wait 2" lets two seconds pass),
// ending at the end of input. The game's Debug.Log lines go to the console, with a line whenever the screen changes.
using System;
using System.Reflection;
using System.Threading;
using JalvoVio.Internal.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    const string StartScene = "Scenes/StartGameScene";
    const float FrameTime = 1 / 60f;

    static GameObject hud;
    static CanvasGroup menu;
    static string shown;

    static void Main()
    {
        BuildGameScene();
        EngineHost.RegisterScene(StartScene, BuildStartScene);
        SceneManager.LoadScene(StartScene, LoadSceneMode.Additive);
        GameplayManager.OnSessionStarted += () => Console.WriteLine("[Host] session started");
        Run(0.1f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait")
            {
                Run(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
            }
            else if (Enum.TryParse(words[0], out KeyCode key))
            {
                EngineHost.PressKey(key);
                Run(FrameTime);
            }
            else
            {
                Console.WriteLine("[Host] unknown key: " + words[0]);
            }
        }
    }

    // The game scene: its managers with their settings, the player car, the ads object and the HUD.
    static void BuildGameScene()
    {
        Add<GameManager>("GameManager");
        Add<GoogleAnalyticsV4>("Analytics");
        Add<NetworkChecker>("NetworkChecker");
        Add<ScoreCounter>("ScoreCounter");
        Add<SceneLoader>("SceneLoader");
        Add<IAPManager>("IAPManager");
        Set(Add<PlayFabManager>("PlayFabManager"), "titleId", "LOCAL");

        CanvasGroup overlay = new GameObject("BlackOverlay", typeof(RectTransform)).AddComponent<CanvasGroup>();
        overlay.alpha = 0f;
        Set(Add<GlobalFader>("GlobalFader"), "overlay", overlay);

        hud = new GameObject("HUD", typeof(RectTransform));
        hud.SetActive(false);
        GameSceneManager gameSceneManager = Add<GameSceneManager>("GameSceneManager");
        Set(gameSceneManager, "hud", hud);

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<PlayerController>();

        GameObject ads = new GameObject("Ads");
        ads.SetActive(false);
        ads.AddComponent<IronSourceObject>();
        AdAdapter adAdapter = ads.AddComponent<AdAdapter>();
        Set(adAdapter, "appKey", "local-app-key");
        Set(adAdapter, "bannerId", "local-banner");
        ads.SetActive(true);

        PrefabReferences references = Add<PrefabReferences>("PrefabReferences");
        references.GameSceneManager = gameSceneManager;
        references.Player = player.transform;
        references.AdAdapter = adAdapter;
        references.CarStatsDB = Add<CarStatsDB>("CarStatsDB");
    }

    // The start screen: its menu, the tap-to-play prompt and the StartGameSceneManager.
    static void BuildStartScene()
    {
        GameObject canvas = new GameObject("StartScreen", typeof(RectTransform));
        canvas.SetActive(false);
        menu = new GameObject("Menu", typeof(RectTransform)).AddComponent<CanvasGroup>();
        menu.transform.SetParent(canvas.transform, false);
        GameObject tapToPlay = new GameObject("TapToPlay", typeof(RectTransform));
        tapToPlay.transform.SetParent(canvas.transform, false);
        StartGameSceneManager start = canvas.AddComponent<StartGameSceneManager>();
        Set(start, "contents", new[] { menu });
        Set(start, "tapToPlay", tapToPlay);
        canvas.SetActive(true);
    }

    static T Add<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        go.SetActive(true);
        return component;
    }

    // Sets a serialized field, as the scene file does.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    // Runs frames in real time and prints what the screen shows whenever it changes.
    static void Run(float seconds)
    {
        for (float time = 0f; time < seconds; time += FrameTime)
        {
            EngineHost.Step(FrameTime);
            Show();
            Thread.Sleep((int)(FrameTime * 1000));
        }
    }

    static void Show()
    {
        bool startLoaded = SceneManager.GetSceneByName(StartScene).isLoaded;
        string now = string.Format("[Host] start screen {0}, menu alpha {1:0.0}, HUD {2}, state {3}",
            startLoaded ? "loaded" : "unloaded",
            startLoaded ? menu.alpha : 0f,
            hud.activeInHierarchy ? "on" : "off",
            GameManager.Instance.CurrentState);
        if (now != shown)
        {
            Console.WriteLine(now);
            shown = now;
        }
    }
}
