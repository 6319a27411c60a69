using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Bomb.Scripts.controllers;
using Bomb.Scripts.ngui;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Does Unity's part and the device's: builds the first scene in code, sends the start messages,
/// runs frames at 30 per second of game time paced to real time, and plays typed commands as the
/// screen and touch panel. The tests start this same program (tests/GameSession.cs).
/// </summary>
public static class Host
{
    private const float FrameTime = 1f / 30f;

    private static readonly Stopwatch Clock = Stopwatch.StartNew();
    private static double _nextFrame;
    private static bool _paused;
    private static bool _quit;

    public static int Main(string[] args)
    {
        string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-host");
        int i = Array.IndexOf(args, "--data");
        if (i >= 0 && i + 1 < args.Length)
        {
            dataDir = args[i + 1];
        }
        Boot(dataDir);
        string line;
        while (!_quit && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
            Console.Out.WriteLine();
        }
        if (!_quit)
        {
            Execute("quit", Console.Out);
        }
        return 0;
    }

    /// <summary>
    /// Starts the game as Unity loads its first scene: objects built and wired, Awake (run by
    /// AddComponent or by activating the object), then OnApplicationPause(false). Start and the
    /// frames follow with the first wait.
    /// </summary>
    private static void Boot(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        BuildScene();
        PlayerLoop.Broadcast("OnApplicationPause", false);
    }

    private static void BuildScene()
    {
        new GameObject("UmengAndroidLifeCycleCallBack").AddComponent<UmengAndroidLifeCycleCallBack>();
        new GameObject(ConfigService.POOL_PARTICLES).AddComponent<PathologicalGames.SpawnPool>();
        var camController = Place<MainCamController>("scene/MainCamera");
        var mist = Place<MistController>("scene/Mist");
        var canvas = Place<UGUICanvas>("scene/Canvas");

        // Inactive while its fields are filled, so Awake sees them as it does in a loaded scene.
        var game = new GameObject("GameController");
        game.SetActive(false);
        var controller = game.AddComponent<GameController>();
        controller.gameConfig = Resources.Load<GameConfig>("GameConfig");
        controller.mistController = mist;
        controller.canvas = canvas;
        controller.MainCamController = camController;
        game.SetActive(true);
    }

    /// <summary>
    /// Places a scene part kept as a prefab in Resources (scene/...) under its own name.
    /// </summary>
    private static T Place<T>(string path) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject part = UnityEngine.Object.Instantiate(prefab);
        part.name = prefab.name;
        return part.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Runs one command line and writes its answer; an unknown command or path gets an error line.
    /// </summary>
    private static void Execute(string commandLine, TextWriter output)
    {
        string[] words = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (_quit || words.Length == 0)
        {
            return;
        }
        try
        {
            output.WriteLine(Run(words));
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            output.WriteLine("error: " + e.Message);
        }
        if (Application.quitRequested && !_quit)
        {
            output.WriteLine(Run(new[] { "quit" }));
        }
    }

    private static string Run(string[] words)
    {
        switch (words[0] + "/" + words.Length)
        {
            case "wait/2":
                for (int n = (int)Math.Round(Number(words[1]) / FrameTime); n > 0 && !Application.quitRequested; n--)
                {
                    Frame();
                }
                return "waited " + words[1] + "s";
            case "click/2":
                UITree.Click(Find(words[1]));
                Frame();
                return "clicked " + words[1];
            case "scroll/3":
                UITree.Scroll(Find(words[1]), (int)Number(words[2]));
                Frame();
                return "scrolled " + words[1] + " to page " + words[2];
            case "key/2":
                KeyCode key;
                if (!Enum.TryParse(words[1], true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                {
                    throw new ArgumentException("unknown key " + words[1]);
                }
                Input.PressKey(key);
                Frame();
                return "pressed " + key;
            case "touch/4":
                Touch(words[1], new Vector2(Number(words[2]), Number(words[3])));
                return "touch " + words[1] + " " + words[2] + " " + words[3];
            case "pause/1":
            case "resume/1":
                _paused = words[0] == "pause";
                PlayerLoop.Broadcast("OnApplicationPause", _paused);
                return words[0] == "pause" ? "paused" : "resumed";
            case "ui/1":
                return UITree.Dump().TrimEnd();
            case "scene/1":
                var scene = new StringWriter();
                foreach (GameObject root in PlayerLoop.RootObjects)
                {
                    Describe(root.transform, 0, scene);
                }
                scene.WriteLine("music: " + (DarkTonic.MasterAudio.MasterAudio.PlayingPlaylist ?? "none"));
                scene.WriteLine("sounds: " + string.Join(", ", DarkTonic.MasterAudio.MasterAudio.LastSounds));
                return scene.ToString().TrimEnd();
            case "quit/1":
                PlayerLoop.Broadcast("OnApplicationQuit");
                _quit = true;
                return "bye";
        }
        throw new ArgumentException("unknown command: " + string.Join(" ", words));
    }

    /// <summary>
    /// One frame at its place in real time, so the worker thread keeps up; while the app is paused
    /// only the clock runs.
    /// </summary>
    private static void Frame()
    {
        double ahead = _nextFrame - Clock.Elapsed.TotalSeconds;
        if (ahead > 0)
        {
            Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        else if (ahead < -0.1)
        {
            _nextFrame = Clock.Elapsed.TotalSeconds;
        }
        _nextFrame += FrameTime;
        if (!_paused)
        {
            PlayerLoop.RunFrame(FrameTime);
            // The frame's battle update runs on the worker thread: the next frame waits for it.
            var done = new ManualResetEventSlim();
            utils.Loom.InvokeAsync(done.Set);
            done.Wait();
        }
    }

    /// <summary>
    /// A finger on the screen: the touch and the mouse button it simulates, as on a device. The
    /// engine keeps a touch as Stationary after its frame and lifts it after Ended.
    /// </summary>
    private static void Touch(string action, Vector2 pos)
    {
        TouchPhase phase = action == "down" ? TouchPhase.Began : action == "move" ? TouchPhase.Moved
            : action == "up" ? TouchPhase.Ended : throw new ArgumentException("touch down|move|up X Y");
        Input.SetMouse(phase != TouchPhase.Ended, new Vector3(pos.x, pos.y, 0));
        Input.SetTouches(new UnityEngine.Touch { fingerId = 0, position = pos, phase = phase });
        Frame();
    }

    private static GObject Find(string path)
    {
        GObject obj = UITree.Find(path);
        if (obj == null)
        {
            throw new ArgumentException("no UI object " + path);
        }
        return obj;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Describe(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Vector3 p = t.position;
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##;-0.##;0}, {3:0.##;-0.##;0}, {4:0.##;-0.##;0})",
            new string(' ', depth * 2), t.name, p.x, p.y, p.z));
        for (int i = 0; i < t.childCount; i++)
        {
            Describe(t.GetChild(i), depth + 1, output);
        }
    }
}
