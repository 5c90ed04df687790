// Shared set-up of the tests: a fresh save folder per test, the start's scenes, and a few drivers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: engine state is static, so each test starts from Engine.Reset on its own
/// temp save folder, with purchases answering unpaid and a fixed random seed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 60f;

    /// <summary>The temp folder the phone's storage lives in.</summary>
    protected readonly string Root;

    static GameTest()
    {
        TimeServer.Start();
    }

    protected GameTest()
    {
        Root = Path.Combine(Path.GetTempPath(), "ei-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Root);
        GoogleIAB.SetTestPurchaseResult(false);
        UnityEngine.Random.seed = 12345;
        Engine.Reset();
        NewProcess();
        Application.persistentDataPath = Path.Combine(Root, "Android", "data", Player.PackageName, "files");
        Directory.CreateDirectory(Application.persistentDataPath);
    }

    public void Dispose()
    {
        Engine.Reset();
        GoogleIAB.SetTestPurchaseResult(false);
        try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }

    /// <summary>Clears the engine (a new launch) but keeps the save folder.</summary>
    protected void Relaunch()
    {
        string saves = Application.persistentDataPath;
        Engine.Reset();
        NewProcess();
        Application.persistentDataPath = saves;
    }

    /// <summary>
    /// A launch is a new process: the plug-ins' static events start with no handlers. Engine.Reset
    /// destroys objects without OnDisable, so handlers of the last launch's objects would stay.
    /// </summary>
    protected static void NewProcess()
    {
        foreach (Type type in new[] { typeof(GoogleIABManager), typeof(FacebookManager), typeof(TwitterAndroidManager) })
        {
            foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, null);
                }
            }
        }
    }

    /// <summary>Runs one start command; fails the test on a throw or a missing object.</summary>
    protected static string Cmd(string line)
    {
        string output = Player.Run(line);
        Assert.DoesNotContain("error: ", output);
        Assert.DoesNotContain("no active object: ", output);
        Assert.DoesNotContain("disabled: ", output);
        return output;
    }

    /// <summary>A carousel's page arrow, then the time a player's next tap takes (the arrows recheck every 0.2 s).</summary>
    protected static void Page(string button)
    {
        Cmd("tap " + button);
        Step(0.3f, Frame);
    }

    /// <summary>Runs frames of the given length for the given game time (no finger down).</summary>
    protected static void Step(float seconds, float dt = 0.1f)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / dt));
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(dt);
        }
    }

    /// <summary>What the game printed (Debug.Log, the stand-ins' prints) while the action ran.</summary>
    protected static string Capture(Action action)
    {
        return Player.Capture(action);
    }

    /// <summary>Boots the start on this test's folder: the title scene after the boot scene's frame.</summary>
    protected string Boot()
    {
        NewProcess();
        string output = Capture(() => Player.Boot(Root));
        return output + Capture(() => Step(Frame, Frame));
    }

    /// <summary>
    /// Boot, skip the logos, end the title animation and tap on to the main scene; returns all
    /// that was printed on the way.
    /// </summary>
    protected string ToLobby()
    {
        string output = Boot();
        output += Cmd("tap TitleSkipButton");
        output += Cmd("tap TouchToStart");
        output += Cmd("tap TouchToStart");
        output += Capture(() => Step(0.2f, Frame));
        Assert.Equal("mainScene", Engine.CurrentScene);
        return output;
    }

    /// <summary>The lobby with the first game's help and any ticket bonus closed.</summary>
    protected void ToQuietLobby()
    {
        ToLobby();
        foreach (string close in new[] { "helpClose", "animClose" })
        {
            if (Active(close) != null)
            {
                Cmd("tap " + close);
            }
        }
        Step(0.2f, Frame);
    }

    /// <summary>Starts drying the given stage through the game's own start (SetStage + StartFishing).</summary>
    protected static void StartDrying(BoatItem.BOAT_ITEM stage, int tickets = 0)
    {
        GameManager.Instance.SetStage(stage, tickets);
        GameManager.Instance.StartFishing();
        Step(Frame, Frame);
    }

    /// <summary>Ends the round as the last ray leaving does, then goes back from the result.</summary>
    protected static void FinishRound()
    {
        foreach (GameObject go in new List<GameObject>(GameManager.Instance.GetEiSpawnManager().GetEiList()))
        {
            GameManager.Instance.GetEiSpawnManager().ReleaseEi(go);
        }
        for (int i = 0; i < 100 && Active("resultBack") == null; i++)
        {
            if (Active("levelClose") != null) Cmd("tap levelClose");
            Step(0.2f);
        }
        Cmd("tap resultBack");
    }

    protected static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
    }

    /// <summary>Every live scene object's component of that type, active or not.</summary>
    protected static List<T> All<T>() where T : Component
    {
        List<T> list = new List<T>();
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go == null)
            {
                continue;
            }
            T c = go.GetComponent<T>();
            if (c != null)
            {
                list.Add(c);
            }
        }
        return list;
    }

    /// <summary>The active object that the start's commands would find by that name or path, or null.</summary>
    protected static GameObject Active(string path)
    {
        return Player.FindActive(path);
    }

    protected static List<EiObject> Rays()
    {
        List<EiObject> rays = new List<EiObject>();
        foreach (GameObject go in GameManager.Instance.GetEiSpawnManager().GetEiList())
        {
            rays.Add(go.GetComponent<EiObject>());
        }
        return rays;
    }

    /// <summary>An inactive object with a component whose inspector fields are set before Awake.</summary>
    protected static T Build<T>(string name, Action<T> setup) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        setup(c);
        go.SetActive(true);
        return c;
    }
}

/// <summary>
/// The local time server (stubs/timeserver.py) for wwwTime: started once, before the first HTTP
/// request of the run, and the run's requests go through it as their proxy.
/// </summary>
static class TimeServer
{
    static Process server;
    public static bool Running { get; private set; }

    /// <summary>The checkout: above the test binaries, else above this source file.</summary>
    public static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
        {
            DirectoryInfo dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "timeserver.py")))
            {
                dir = dir.Parent;
            }
            if (dir != null)
            {
                return dir.FullName;
            }
        }
        return null;
    }

    public static void Start()
    {
        string root = RepoRoot();
        if (root == null)
        {
            return;
        }
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        try
        {
            ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "timeserver.py") + "\" " + port);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            server = Process.Start(info);
        }
        catch (Exception)
        {
            return;
        }
        AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            try { if (!server.HasExited) server.Kill(); } catch (Exception) { }
        };
        for (int i = 0; i < 100 && !Running; i++)
        {
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.Connect(IPAddress.Loopback, port);
                    Running = true;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(50);
            }
        }
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
    }
}
