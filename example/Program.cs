// The start: plays the engine player's part. It sets up the phone-like platform, registers the
// scenes, loads the boot scene, then runs one typed command at a time, each followed by a frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Boots the game and runs typed commands (see the README's "Start").
/// </summary>
public static class Player
{
    /// <summary>The Android package the phone folders are laid out under.</summary>
    public const string PackageName = "com.game.drying";

    /// <summary>
    /// The nominal frame length, 1/60 s (about 0.0167 s); the parameterless Frame, the first frame
    /// of a wait and the extra frame after a scene load all step by it, and wait turns seconds into
    /// frames at the same 60 a second.
    /// </summary>
    const float FrameTime = 1f / 60f;

    /// <summary>
    /// The one simulated finger, static and carried from command to command: fingerDown says a
    /// touch is reported, and fingerPosition and fingerPhase are copied into that Touch by Frame.
    /// </summary>
    static bool fingerDown;
    static Vector2 fingerPosition;
    static TouchPhase fingerPhase;
    /// <summary>
    /// True only between a lift and the end of the frame that reports its Ended phase; Frame then
    /// clears both flags, so the next frame has no touch at all.
    /// </summary>
    static bool fingerEnding;

    /// <summary>True once a quit command has run.</summary>
    public static bool HasQuit { get; private set; }

    /// <summary>
    /// Clears the engine, sets the platform up as an Android phone whose storage is under saveRoot,
    /// registers the scenes, loads the boot scene and runs its first frame.
    /// </summary>
    public static void Boot(string saveRoot, int width = 1080, int height = 1920)
    {
        // The engine is cleared first and the static finger and input state after it, so a second
        // Boot in one process starts from nothing left over from the previous run.
        Engine.Reset();
        HasQuit = false;
        fingerDown = false;
        fingerEnding = false;
        Input.SetTouches();
        Input.acceleration = Vector3.zero;

        // A relative saveRoot is made absolute against the current directory, so the engine paths
        // below are absolute; with "savedata" the game's files land in <current
        // dir>/savedata/Android/data/com.game.drying/files. CreateDirectory leaves existing
        // folders and their contents as they are.
        string root = Path.GetFullPath(saveRoot);
        string appDir = Path.Combine(root, "Android", "data", PackageName);
        Directory.CreateDirectory(Path.Combine(appDir, "files"));
        Directory.CreateDirectory(Path.Combine(appDir, "data"));
        Directory.CreateDirectory(Path.Combine(root, "DCIM", "Camera"));
        // Screen and Application are set before any scene is registered or built, because the
        // builders read Screen.height (Scenes.HalfHeight) while they place objects.
        Screen.width = width;
        Screen.height = height;
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Path.Combine(appDir, "files");
        Application.dataPath = Path.Combine(appDir, "data");

        // Scenes must be registered before LoadScene names one; the Frame after it runs the boot
        // scene's first frame with no touch, since fingerDown was cleared above.
        Scenes.Register();
        Engine.LoadScene("bootScene");
        Frame();
    }

    /// <summary>Runs one typed command and returns all it printed (the game's own logs too).</summary>
    public static string Run(string commandLine)
    {
        // The try sits inside the captured action, so an exception's type, message and stack trace
        // become part of the returned text and the caller always gets a string; a null line runs
        // like an empty one.
        return Capture(() =>
        {
            try
            {
                Execute(Console.Out, (commandLine ?? "").Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                Console.WriteLine(e.StackTrace);
            }
        });
    }

    /// <summary>What was printed (Debug.Log, the stand-ins' prints) while the action ran.</summary>
    public static string Capture(Action action)
    {
        // The previous writer is restored in finally, so the console comes back even if the action
        // throws; in that case the exception leaves this method and the captured text is not
        // returned.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// o receives the usage and error lines; in Run it is the captured Console.Out, so they land in
    /// the same string as the game's logs. Blank lines and lines starting with # return without
    /// running a frame.
    /// </summary>
    static void Execute(TextWriter o, string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        // A null separator splits on whitespace, and a count of 2 keeps everything after the first
        // word whole: "type NameInput My Name" gives command "type" and rest "NameInput My Name".
        string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        // Only the command word is lowercased, so "TAP" works while object names in rest are still
        // matched case-sensitively.
        string command = words[0].ToLowerInvariant();
        string rest = words.Length > 1 ? words[1].Trim() : "";

        switch (command)
        {
            // A bad name prints a message without a frame, but a tap on a disabled target still
            // runs one. Clickable is checked for tap only: press and release each send a single
            // OnPress, so a held button such as AutoCollectButton stays down across later waits
            // until release.
            case "tap":
            case "press":
            case "release":
                {
                    GameObject target = FindActive(rest);
                    if (target == null)
                    {
                        o.WriteLine("no active object: " + rest);
                        return;
                    }
                    // A tap is the full press, release and click sequence in one frame:
                    // OnPress(true), OnPress(false), then OnClick, in that order.
                    if (command == "tap")
                    {
                        if (!Clickable(target))
                        {
                            o.WriteLine("disabled: " + rest);
                            Frame();
                            return;
                        }
                        target.SendMessage("OnPress", true);
                        target.SendMessage("OnPress", false);
                        target.SendMessage("OnClick");
                    }
                    else
                    {
                        target.SendMessage("OnPress", command == "press");
                    }
                    Frame();
                    return;
                }
            case "type":
                {
                    // As the keyboard does: the text goes into the input's label, then the input
                    // submits with UIInput.current set to it.
                    string[] parts = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                    // Both a name and a text are required; the text may hold spaces because of the
                    // two-way split. A missing text, a name matching no active object, or one
                    // without UIInput prints usage and runs no frame.
                    GameObject target = parts.Length == 2 ? FindActive(parts[0]) : null;
                    UIInput input = target != null ? target.GetComponent<UIInput>() : null;
                    if (input == null)
                    {
                        o.WriteLine("usage: type NAME TEXT (NAME an active input)");
                        return;
                    }
                    input.label.text = parts[1];
                    // UIInput.current points at the input only while OnSubmit is delivered and is
                    // nulled right after it.
                    UIInput.current = input;
                    target.SendMessage("OnSubmit");
                    UIInput.current = null;
                    Frame();
                    return;
                }
            case "touch":
            case "move":
                {
                    Vector2 p;
                    // On a parse failure the finger is left untouched and no frame runs.
                    if (!ParsePoint(rest, out p))
                    {
                        o.WriteLine("usage: " + command + " X Y");
                        return;
                    }
                    fingerPosition = p;
                    // Only a touch with no finger down begins a touch; a second touch or any move
                    // is Moved. A move before any touch therefore puts the finger down with no
                    // Began phase.
                    fingerPhase = (command == "touch" && !fingerDown) ? TouchPhase.Began : TouchPhase.Moved;
                    fingerDown = true;
                    fingerEnding = false;
                    Frame();
                    return;
                }
            case "lift":
                // Lift with no finger down just runs a frame. Otherwise that frame reports Ended
                // at the last position, and Frame then removes the finger.
                if (fingerDown)
                {
                    fingerPhase = TouchPhase.Ended;
                    fingerEnding = true;
                }
                Frame();
                return;
            case "tilt":
                {
                    float x;
                    // Invariant culture means "0.5" parses on every locale and "0,5" does not.
                    // Only x changes; y and z keep their values, which are zero after Boot.
                    if (!float.TryParse(rest, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out x))
                    {
                        o.WriteLine("usage: tilt X");
                        return;
                    }
                    Vector3 a = Input.acceleration;
                    a.x = x;
                    Input.acceleration = a;
                    Frame();
                    return;
                }
            case "wait":
                {
                    double seconds;
                    if (!double.TryParse(rest, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        o.WriteLine("usage: wait SECONDS");
                        return;
                    }
                    // Frames are seconds times 60, rounded, and at least one: wait 0 runs 1 frame,
                    // wait 0.5 runs 30, wait 0.01 runs 1 (0.6 rounds up).
                    int frames = Math.Max(1, (int)Math.Round(seconds * 60.0));
                    Stopwatch clock = Stopwatch.StartNew();
                    double last = 0;
                    for (int i = 0; i < frames; i++)
                    {
                        // As in the player, a frame lasts the real time since the previous one
                        // (about 1/60 s, as the loop keeps pace; at most 1/3 s).
                        double now = clock.Elapsed.TotalSeconds;
                        // The first frame uses FrameTime; later frames use the measured gap since
                        // the previous frame, clamped to the range 0.001 to 1/3 s, so a stalled
                        // loop never hands the game more than a third of a second at once.
                        float dt = i == 0 ? FrameTime : (float)Math.Min(Math.Max(now - last, 0.001), 1.0 / 3.0);
                        last = now;
                        Frame(dt);
                        // How far the loop is ahead of a 60-a-second schedule: after frame 0 the
                        // target is 16.67 ms, so if 4 ms have passed it sleeps 12 ms. When behind,
                        // nothing sleeps and the next frame's measured dt grows instead.
                        double ahead = (i + 1) * FrameTime * 1000.0 - clock.Elapsed.TotalMilliseconds;
                        if (ahead > 1)
                        {
                            Thread.Sleep((int)ahead);
                        }
                    }
                    return;
                }
            // The text is printed before the frame runs, so it shows the state left by the
            // previous command.
            case "show":
                Show(o);
                Frame();
                return;
            // Pause and resume send OnApplicationPause with true or false through
            // Engine.Broadcast, each followed by one frame.
            case "pause":
                Engine.Broadcast("OnApplicationPause", true);
                Frame();
                return;
            case "resume":
                Engine.Broadcast("OnApplicationPause", false);
                Frame();
                return;
            // Quit runs no frame; HasQuit ends Main's read loop once this line's output has been
            // written.
            case "quit":
                Engine.Broadcast("OnApplicationQuit", null);
                HasQuit = true;
                return;
            // Unknown words run no frame, so a typo does not advance game time.
            default:
                o.WriteLine("unknown command: " + command);
                return;
        }
    }

    /// <summary>Runs one frame with the finger's state of this frame.</summary>
    static void Frame()
    {
        // Every command except wait steps by the fixed FrameTime.
        Frame(FrameTime);
    }

    static void Frame(float deltaTime)
    {
        // The touch is set before the step so scripts read it during the frame; it is always
        // finger 0, and no finger means an empty touch list.
        if (fingerDown)
        {
            Touch t = new Touch();
            t.position = fingerPosition;
            t.phase = fingerPhase;
            t.fingerId = 0;
            Input.SetTouches(t);
        }
        else
        {
            Input.SetTouches();
        }

        // A changed CurrentScene after the step is how a scene load during the frame is detected.
        string scene = Engine.CurrentScene;
        Engine.Step(deltaTime);
        if (Engine.CurrentScene != scene)
        {
            // A level loaded at the frame's end: as in the player, the new scene's first frame
            // (its Start calls) runs before any input reaches it.
            Engine.Step(FrameTime);
        }

        // After the steps, an Ended finger is dropped, and any finger still down becomes
        // Stationary. Tracing "touch 540 1496, move 540 1296, wait 0.5, lift": Began for one
        // frame, Moved for one, Stationary for 30, Ended at 540 1296 for one, then no touch.
        if (fingerEnding)
        {
            fingerDown = false;
            fingerEnding = false;
        }
        fingerPhase = TouchPhase.Stationary;
    }

    static bool ParsePoint(string text, out Vector2 p)
    {
        p = Vector2.zero;
        // Exactly two whitespace-separated invariant-culture numbers are accepted: "540 1496"
        // gives (540, 1496), while "540,1496" (one word) and "1 2 3" fail. p is zero whenever
        // false is returned.
        string[] xy = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (xy.Length != 2
            || !float.TryParse(xy[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
            || !float.TryParse(xy[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y))
        {
            return false;
        }
        p = new Vector2(x, y);
        return true;
    }

    /// <summary>A disabled NGUI button (UIImageButton is one too) or a disabled collider takes no click.</summary>
    static bool Clickable(GameObject target)
    {
        // Only components on the target itself are checked, not on its parents or children; an
        // object with neither a UIButton nor a Collider counts as clickable.
        UIButton button = target.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return false;
        }
        Collider collider = target.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The newest active scene object named so ("(Clone)" may be left out), or whose path ends with
    /// "a/b/c".
    /// </summary>
    public static GameObject FindActive(string path)
    {
        // An empty name matches nothing. Leading and trailing slashes are trimmed, so
        // "/ShopButton/icon/" is the same as "ShopButton/icon".
        if (path.Length == 0)
        {
            return null;
        }
        // The parts match the end of the object's ancestry, not a path from the root: "Label"
        // matches every active Label, while "ShopButton/icon" only matches an icon whose parent is
        // ShopButton.
        string[] parts = path.Trim('/').Split('/');
        GameObject found = null;
        // The loop never stops early, so when several objects match, the last one
        // Engine.SceneObjects yields is returned. Objects that are inactive themselves or under an
        // inactive parent are skipped.
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go == null || !go.activeInHierarchy)
            {
                continue;
            }
            if (PathMatches(go.transform, parts))
            {
                found = go;
            }
        }
        return found;
    }

    /// <summary>
    /// The walk goes from the object up through its parents while the parts are read from last to
    /// first. For a/b/c the object must be c, its parent b and its grandparent a; a may have
    /// further parents, and running out of parents first fails.
    /// </summary>
    static bool PathMatches(Transform t, string[] parts)
    {
        for (int i = parts.Length - 1; i >= 0; i--)
        {
            if (t == null || !NameMatches(t.gameObject.name, parts[i]))
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    /// <summary>
    /// An exact name always matches. Otherwise " (Clone)" is removed before "(Clone)" so the space
    /// goes too: "Popup (Clone)" and "Popup(Clone)" both match "Popup".
    /// </summary>
    static bool NameMatches(string name, string wanted)
    {
        if (name == wanted)
        {
            return true;
        }
        string bare = name.Replace(" (Clone)", "").Replace("(Clone)", "");
        return bare == wanted;
    }

    /// <summary>
    /// Prints the active panels (objects with UIPanel) and, under each, the text of its active
    /// labels, in hierarchy order.
    /// </summary>
    static void Show(TextWriter o)
    {
        // Only root objects that are active themselves start a walk, and ShowObject descends only
        // into children that are active themselves, so everything printed is active in the
        // hierarchy. With nothing to print, the output is "(nothing shown)".
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go != null && go.transform.parent == null && go.activeSelf)
            {
                ShowObject(sb, go.transform, null, 0);
            }
        }
        if (sb.Length == 0)
        {
            sb.AppendLine("(nothing shown)");
        }
        o.Write(sb.ToString());
    }

    static void ShowObject(StringBuilder sb, Transform t, Transform panel, int depth)
    {
        // A UIPanel object prints as "[name]", indents its subtree by two more spaces and becomes
        // the base for label paths below it. Under the UI Root, which is not a panel, MainPanel
        // prints at depth 0 and its coin label as "  CoinLabel: 0".
        GameObject go = t.gameObject;
        if (go.GetComponent<UIPanel>() != null)
        {
            panel = t;
            sb.Append(' ', depth * 2).Append("[").Append(go.name).AppendLine("]");
            depth++;
        }
        UILabel label = go.GetComponent<UILabel>();
        // Disabled labels are left out; newlines in a label's text are printed as \n, so each
        // label takes one output line.
        if (label != null && label.enabled)
        {
            sb.Append(' ', depth * 2).Append(RelativePath(t, panel)).Append(": ")
              .AppendLine((label.text ?? "").Replace("\n", "\\n"));
        }
        // Children are visited in child order, so the output follows hierarchy order.
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                ShowObject(sb, child, panel, depth);
            }
        }
    }

    static string RelativePath(Transform t, Transform panel)
    {
        List<string> names = new List<string>();
        // Names are collected from the label up to, but not including, its nearest panel, inserted
        // at the front so they read root-first. The boat name label prints as
        // "MessageWindow/BoatDesc/itemName" under [StartPanel]; with no panel above it, the path
        // runs to the root.
        for (Transform p = t; p != null && p != panel; p = p.parent)
        {
            names.Insert(0, p.gameObject.name);
        }
        return string.Join("/", names.ToArray());
    }
}

/// <summary>Console entry: options or environment, then one command a line from standard input.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Environment values come first and command-line options override them. DEBUG_TEXT or
        // --debug must set Scenes.DebugText before Boot, because BuildMain copies it into
        // UISpawnManager when the main scene is built.
        string save = Environment.GetEnvironmentVariable("SAVE_DIR");
        string size = Environment.GetEnvironmentVariable("SCREEN_SIZE");
        Scenes.DebugText = Environment.GetEnvironmentVariable("DEBUG_TEXT") == "1";
        // An unknown option, or --save or --size as the last argument with no value, prints usage
        // and exits with code 2 before anything boots.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
            {
                save = args[++i];
            }
            else if (args[i] == "--size" && i + 1 < args.Length)
            {
                size = args[++i];
            }
            else if (args[i] == "--debug")
            {
                Scenes.DebugText = true;
            }
            else
            {
                Console.Error.WriteLine("usage: Example [--save DIR] [--size WxH] [--debug]  (or SAVE_DIR, SCREEN_SIZE, DEBUG_TEXT=1)");
                return 2;
            }
        }
        // Without SAVE_DIR or --save, the save data goes under "savedata" in the current
        // directory.
        if (string.IsNullOrEmpty(save))
        {
            save = Path.Combine(Environment.CurrentDirectory, "savedata");
        }
        int width = 1080, height = 1920;
        if (!string.IsNullOrEmpty(size))
        {
            // The size is lowercased, so "1080x1920" and "1080X1920" both work; there must be
            // exactly two positive integers, so "720x", "0x100" and "1x2x3" are rejected with exit
            // code 2.
            string[] wh = size.ToLowerInvariant().Split('x');
            if (wh.Length != 2 || !int.TryParse(wh[0], out width) || !int.TryParse(wh[1], out height)
                || width <= 0 || height <= 0)
            {
                Console.Error.WriteLine("bad screen size: " + size + " (WxH, e.g. 1080x1920)");
                return 2;
            }
        }

        // Boot runs once; after that, each line read from standard input is one Run, and its
        // captured output is written back to the real console.
        Player.Boot(save, width, height);

        string line;
        // The loop ends at end of input or after a quit command; both return 0.
        while (!Player.HasQuit && (line = Console.In.ReadLine()) != null)
        {
            Console.Write(Player.Run(line));
        }
        return 0;
    }
}
