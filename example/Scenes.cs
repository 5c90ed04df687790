// The start's scenes: "bootScene", "titleScene" and "mainScene", built from the game's real classes
// with the inspector values each job needs. Art and sound are blank placeholders; the prefabs come
// from Prefabs (example/Prefabs.cs).
//
// Object names to tap (see also the popup names at the top of Prefabs.cs):
//   title:  TitleSkipButton (skips the logos), TouchToStart (ends the title animation, then opens
//           the main scene), MoreAppsButton (after the animation), OsusumeButton
//   lobby:  BoatLeft, BoatRight (carousel pages), BoatStart (start drying the centred boat),
//           DarkButton (dark mode), YamiNext, TicketPopup (next ticket count), TicketCountButton,
//           ticket1..ticket12 (picks that count), YamiStart, CollectButton, MissionButton,
//           MinatoButton, HelpButton, ChangeBGButton, WebLinkButton, ShopButton (ticket shop; the
//           cook shop while drying)
//   drying: CollectPipe, AutoCollectButton (press/release to hold), CameraButton,
//           FanLeft, FanRight, BuyFan; cook shop: CookLeft, CookRight, BuyCook, CookClose
//   rays (one world unit is one pixel): line 1 at screen y = 0.78 H (1496 on 1080x1920), line 2
//   at 0.63 H (1208); x = W/2 -+ 0.067 H (412, 668) on the first stage; on the others six a
//   line, 0.057 H apart from W/2 - 0.143 H (266, 375, 485, 595, 705, 814). To collect a changed
//   one: touch X Y, move X Y-200, wait 0.5, lift. Flies fly to a ray; touch one three times
//   (touch/lift) to swat it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Registers the scenes and builds their objects.</summary>
public static class Scenes
{
    /// <summary>The layer of the UI (Prefabs' UI layer), seen by the UI camera only.</summary>
    public const int UiLayer = Prefabs.UiLayer;

    /// <summary>UISpawnManager.bDebug: debug texts float up (the start's --debug option).</summary>
    public static bool DebugText;

    /// <summary>Half the screen height in world units: one world unit is one pixel.</summary>
    static float HalfHeight { get { return Screen.height * 0.5f; } }

    /// <summary>
    /// The layer Make gives each new object. Builders set it before making objects: 0 for world
    /// objects and UiLayer for UI. UiRoot also sets it, so objects made after it stay on the UI
    /// layer until a builder resets it, which BuildBoot, BuildTitle and BuildMain each do at their
    /// start.
    /// </summary>
    internal static int layer;

    /// <summary>
    /// Each name maps to the builder run when that scene loads; Player.Boot calls this before
    /// loading "bootScene", and only these three names are registered here.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("bootScene", BuildBoot);
        Engine.RegisterScene("titleScene", BuildTitle);
        Engine.RegisterScene("mainScene", BuildMain);
    }

    // ---------------------------------------------------------------- helpers

    internal static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        // The parent is set before localPosition, so x and y are relative to the parent; without a
        // parent they are the world position. z is always 0 here, and callers that need depth set
        // localPosition again (Background 900, LogoPanel -100, Flash -480, the cameras).
        GameObject go = new GameObject(name);
        go.layer = layer;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    internal static UILabel Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        // Label and Sprite only make the object and set the component's text or sprite name;
        // everything else stays at the component's defaults.
        UILabel label = Make(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    internal static UISprite Sprite(string name, GameObject parent, string spriteName, float x = 0, float y = 0)
    {
        UISprite sprite = Make(name, parent, x, y).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>An NGUI button (UIButton, UIButtonSound) with a child "Label".</summary>
    internal static GameObject Button(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        // The child is named "Label" and sits at the button's origin; UIButtonSound is added next
        // to UIButton, and the GameObject is returned so callers can add their own scripts.
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<UIButton>();
        go.AddComponent<UIButtonSound>();
        Label("Label", go, text);
        return go;
    }

    /// <summary>
    /// A carousel's execute button: UIImageButton with the children "Label" and "Sprite" that
    /// SelectPanelBase sets.
    /// </summary>
    static GameObject ImageButton(string name, GameObject parent, string text, float x, float y)
    {
        // The children must keep the names "Label" and "Sprite": BuildLobby fetches them with
        // FindChild for SelectBoatPanel, and with other names those lookups would find nothing.
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<UIImageButton>();
        go.AddComponent<UIButtonSound>();
        Label("Label", go, text);
        Sprite("Sprite", go, "ui_coin_icon");
        return go;
    }

    static GameObject Panel(string name, GameObject parent, float x = 0, float y = 0)
    {
        // UIPanel is also what Player.Show uses to print a "[name]" heading and to shorten label
        // paths.
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<UIPanel>();
        return go;
    }

    static Camera MakeCamera(string name, GameObject parent, int cullingMask, float z)
    {
        // z is set after Make because Make always puts z at 0.
        GameObject go = Make(name, parent);
        go.transform.localPosition = new Vector3(0, 0, z);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        // An orthographic size of half the screen height makes one world unit one pixel: on 1920
        // pixels the size is 960, and the camera sees y from -960 to 960. Callers pass 1 <<
        // UiLayer for the UI camera and its complement for the main camera, so each object is seen
        // by exactly one of them.
        cam.orthographicSize = HalfHeight;
        cam.cullingMask = cullingMask;
        return cam;
    }

    static AudioClip Clip(string name)
    {
        // The clip gets only a name and no sample data.
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    static AudioClip[] Clips(System.Type enumType, string prefix)
    {
        // Enum.GetNames returns the names ordered by value, so index i lines up with value i when
        // the values run 0, 1, 2 in order.
        string[] names = System.Enum.GetNames(enumType);
        AudioClip[] clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Names are lowercased with the prefix in front: a member named X_Y gives "env_x_y"
            // for the environment list and "x_y" for the others.
            clips[i] = Clip(prefix + names[i].ToLowerInvariant());
        }
        return clips;
    }

    internal static string Title(string enumName)
    {
        // Each underscore-separated word gets a capital first letter: "SALAD_OIL" becomes "Salad
        // Oil". Empty words from doubled underscores are kept, so they come out as two spaces.
        string[] words = enumName.ToLowerInvariant().Split('_');
        for (int i = 0; i < words.Length; i++)
        {
            if (words[i].Length > 0)
            {
                words[i] = char.ToUpperInvariant(words[i][0]) + words[i].Substring(1);
            }
        }
        return string.Join(" ", words);
    }

    /// <summary>The UI root with its camera, which sees the UI layer only.</summary>
    static GameObject UiRoot()
    {
        // layer is set before Make so the root and its camera are both on the UI layer; the camera
        // sits at z -500 and sees only that layer.
        layer = UiLayer;
        GameObject root = Make("UI Root", null);
        MakeCamera("Camera", root, 1 << UiLayer, -500);
        return root;
    }

    /// <summary>
    /// A carousel: scroll view (UIDraggablePanel moving along x) > grid (UIGrid, UICenterOnChild),
    /// whose children are named "item_N" as SelectPanelBase and PageMoveButtonForDragPanel read them.
    /// </summary>
    static UIGrid Carousel(string name, GameObject parent, float y, float cellWidth, out UIDraggablePanel drag)
    {
        // The hierarchy is scroll > grid > items. A scale of (1, 0, 0) lets the drag move along x
        // only. The draggable panel is handed back through drag because PageButton and the select
        // panels need it as well as the grid.
        GameObject scroll = Make(name + "Scroll", parent, 0, y);
        drag = scroll.AddComponent<UIDraggablePanel>();
        drag.scale = new Vector3(1, 0, 0);
        GameObject gridGo = Make(name + "Grid", scroll);
        UIGrid grid = gridGo.AddComponent<UIGrid>();
        grid.cellWidth = cellWidth;
        grid.cellHeight = 300;
        gridGo.AddComponent<UICenterOnChild>();
        return grid;
    }

    /// <summary>A carousel item: the object and its "lockLabel" (BaseItem shows it while locked).</summary>
    static GameObject CarouselItem(UIGrid grid, string itemName, int index)
    {
        // Items are placed by hand at cellWidth times index: in the boat carousel (cell 500),
        // item_3 sits at x 1500. The lockLabel starts empty, 150 below the item.
        GameObject item = Make(itemName, grid.gameObject, grid.cellWidth * index, 0);
        Label("lockLabel", item, "", 0, -150);
        return item;
    }

    internal static GameObject PageButton(string name, GameObject parent, UIDraggablePanel drag, UIGrid grid,
        PageMoveButtonForDragPanel.DIRECTION dir, float x, float y)
    {
        // The arrow sprite's name follows the direction; the button is given the same drag panel
        // and grid as the carousel it moves.
        GameObject go = Make(name, parent, x, y);
        Sprite("arrow", go, dir == PageMoveButtonForDragPanel.DIRECTION.LEFT ? "arrow_left" : "arrow_right");
        go.AddComponent<UIButton>();
        go.AddComponent<UIButtonSound>();
        PageMoveButtonForDragPanel p = go.AddComponent<PageMoveButtonForDragPanel>();
        p._panel = drag;
        p._grid = grid;
        p._direction = dir;
        return go;
    }

    /// <summary>The text box of a carousel (name, text, cost, count).</summary>
    static ItemDescChanger DescBox(string name, GameObject parent, float y, bool withCount, out UILabel[] labels)
    {
        // The labels are stacked 80 apart at y 80, 0 and -80. labels returns them in that order,
        // with the count label last only when withCount is true.
        GameObject box = Make(name, parent, 0, y);
        ItemDescChanger d = box.AddComponent<ItemDescChanger>();
        d.nameLabel = Label("itemName", box, "", 0, 80);
        d.descLabel = Label("itemDesc", box, "", 0, 0);
        d.costLabel = Label("itemCost", box, "", 0, -80);
        labels = new UILabel[] { d.nameLabel, d.descLabel, d.costLabel };
        if (withCount)
        {
            d.countLabel = Label("itemCount", box, "", 200, -80);
            labels = new UILabel[] { d.nameLabel, d.descLabel, d.costLabel, d.countLabel };
        }
        return d;
    }

    static IndigateBall Dots(string name, GameObject parent, float y, int count)
    {
        // The dots are 30 apart and centred on x 0: with 5 dots they sit at -60, -30, 0, 30 and
        // 60. All start with the "off" sprite.
        GameObject go = Make(name, parent, 0, y);
        IndigateBall ball = go.AddComponent<IndigateBall>();
        ball.onSpriteName = "ui_dot_on";
        ball.offSpriteName = "ui_dot_off";
        ball.ballList = new UISprite[count];
        for (int i = 0; i < count; i++)
        {
            // The ballList index equals the dot's position from left to right.
            ball.ballList[i] = Sprite("dot" + i, go, "ui_dot_off", -30 * (count - 1) * 0.5f + 30 * i, 0);
        }
        return ball;
    }

    // ---------------------------------------------------------------- boot

    static void BuildBoot()
    {
        // The boot scene holds only one object with StartScene, on the world layer.
        layer = 0;
        Make("StartScene", null).AddComponent<StartScene>();
    }

    // ---------------------------------------------------------------- title

    static void BuildTitle()
    {
        layer = 0;
        // The hub lives from the title on (DontDestroyOnLoad in its Start): the ad buttons ask it.
        Make("GameManager", null).AddComponent<GameManager>();
        // The main camera sees every layer but the UI one and sits at z -100; the MainCamera tag
        // is set on it.
        Camera main = MakeCamera("Main Camera", null, ~(1 << UiLayer), -100);
        main.gameObject.tag = "MainCamera";

        GameObject ui = UiRoot();

        // The title: the port as earned so far, with the title animation on the panel.
        GameObject titlePanel = Panel("TitlePanel", ui);
        titlePanel.AddComponent<Animation>().AddClip("titleAnimation", 3.0f);
        // The port shown on the title, filled with bTitle true and placed 300 above the panel's
        // centre.
        GameObject minato = Make("Minato", titlePanel, 0, 300);
        FillMinato(minato.AddComponent<OrenoMinatoPanel>(), minato, true);

        // TouchToStart carries a texture widget, and both scripts on it receive the title panel;
        // TouchLabel is also handed the more-apps button below.
        GameObject touch = Make("TouchToStart", titlePanel, 0, -400);
        touch.AddComponent<UITexture>().mainTexture = new Texture2D(4, 4);
        Label("touchText", touch, "TOUCH TO START");
        touch.AddComponent<TouchToNextScene>().minatoPanel = titlePanel;
        TouchLabel touchLabel = touch.AddComponent<TouchLabel>();
        touchLabel.minatoPanel = titlePanel;

        // The more-apps button is built with bGamefeat false and a 128 by 128 size.
        GameObject more = Button("MoreAppsButton", titlePanel, "More apps", 350, -700);
        CAbeatButton cabeat = more.AddComponent<CAbeatButton>();
        cabeat.imageUrl = "http://app-c.net/images/button.png";
        cabeat.buttonwidth = 128;
        cabeat.buttonheight = 128;
        cabeat.bGamefeat = false;
        // The Texture child starts inactive, and so does the whole button; it is only handed to
        // TouchLabel as moreAppsButton.
        Make("Texture", more).AddComponent<UITexture>().gameObject.SetActive(false);
        more.SetActive(false);
        touchLabel.moreAppsButton = more;

        // This button has UIButton but no UIButtonSound; OsusumeButton changes its "Sprite" child
        // among the three names listed.
        GameObject osusume = Make("OsusumeButton", titlePanel, -350, -700);
        osusume.AddComponent<UIButton>();
        OsusumeButton os = osusume.AddComponent<OsusumeButton>();
        os.buttonSprite = Sprite("Sprite", osusume, "osusume_0");
        os.spriteName = new string[] { "osusume_0", "osusume_1", "osusume_2" };
        Label("Label", osusume, "Recommended");

        // The same CAbeatButton script as more apps, with bGamefeat true and no image address set.
        GameObject gameFeat = Button("GameFeatButton", titlePanel, "Free games", 0, -700);
        CAbeatButton feat = gameFeat.AddComponent<CAbeatButton>();
        feat.buttonwidth = 128;
        feat.buttonheight = 128;
        feat.bGamefeat = true;
        Make("Texture", gameFeat).AddComponent<UITexture>().gameObject.SetActive(false);
        // The title panel is inactive when the scene loads; LogoManager is given it as titlePanel
        // below.
        titlePanel.SetActive(false);

        // The logos, shown in turn over the title; a tap on the skip button ends them.
        GameObject logoPanel = Panel("LogoPanel", ui);
        // At z -100 the logos are closer to the UI camera, which sits at -500, than the title
        // panel at 0.
        logoPanel.transform.localPosition = new Vector3(0, 0, -100);
        string[] logoNames = { "Logo", "presents" };
        GameObject[] logoList = new GameObject[logoNames.Length];
        for (int i = 0; i < logoList.Length; i++)
        {
            GameObject logo = Make("Logo" + i, logoPanel);
            logo.AddComponent<UITexture>().mainTexture = new Texture2D(4, 4);
            Label("logoText", logo, logoNames[i]);
            // Only the first logo starts active.
            logo.SetActive(i == 0);
            logoList[i] = logo;
        }
        // The skip button has UIButton and TitleSkipButton but no label or sound; it is given the
        // logo manager and the port object.
        GameObject skip = Make("TitleSkipButton", logoPanel);
        skip.AddComponent<UIButton>();

        LogoManager logos = Make("LogoManager", ui).AddComponent<LogoManager>();
        logos.logoPanel = logoPanel;
        logos.logoList = logoList;
        logos.logoShowTime = 1.5f;
        logos.titlePanel = titlePanel;
        // TitleSkipButton is added after LogoManager exists, so its logoManager field can be set
        // right away.
        TitleSkipButton skipButton = skip.AddComponent<TitleSkipButton>();
        skipButton.logoManager = logos;
        skipButton.orenoPanel = minato;
    }

    /// <summary>The port: one sprite per grade (Prefabs' grade table), the point bar and arrows.</summary>
    static void FillMinato(OrenoMinatoPanel p, GameObject root, bool bTitle)
    {
        // The title format and grade table are set before objectList is sized, since objectList
        // takes its length from the grade table.
        p.bTitle = bTitle;
        p.titleFormat = "Port grade up";
        p.minatoGradeTable = Prefabs.MinatoGrades();
        // There is one OrenoMinatoObject per grade row, each holding a single GameObject.
        p.objectList = new OrenoMinatoObject[p.minatoGradeTable.Length];
        GameObject port = Make("port", root);
        for (int i = 0; i < p.objectList.Length; i++)
        {
            // The grades alternate sides and step down 80: grade0 at (-300, 400), grade1 at (300,
            // 320), grade2 at (-300, 240). Their labels count from 1 ("Port grade 1").
            GameObject part = Make("grade" + i, port, (i % 2 == 0 ? -300 : 300), 400 - 80 * i);
            part.AddComponent<UISprite>().spriteName = "minato_" + i;
            Label("gradeName", part, "Port grade " + (i + 1));
            p.objectList[i] = new OrenoMinatoObject();
            p.objectList[i].minatoObjectList = new GameObject[] { part };
        }
        // The point bar and both "new" arrows start inactive.
        p.pointBar = Make("pointBar", root, 0, -300);
        Label("pointTitle", p.pointBar, "Points to next grade", 0, 40);
        p.nextRequirePointLabel = Label("nextPoint", p.pointBar, "0");
        p.pointBar.SetActive(false);
        p.leftNewArrow = Sprite("leftNewArrow", root, "arrow_new").gameObject;
        p.leftNewArrow.SetActive(false);
        p.rightNewArrow = Sprite("rightNewArrow", root, "arrow_new").gameObject;
        p.rightNewArrow.SetActive(false);
    }

    // ---------------------------------------------------------------- main

    static void BuildMain()
    {
        // Prefabs are assets: built once after each Engine.Reset (which clears Resources).
        if (Resources.Load("Panel/PopupMessagePanel") == null)
        {
            Prefabs.Register();
        }

        // World objects go on layer 0 until UiRoot switches to the UI layer; h is 960 on a
        // 1920-pixel screen.
        layer = 0;
        float h = HalfHeight;

        // ---- world: camera, background, lines, box, finger
        Camera cam = MakeCamera("Main Camera", null, ~(1 << UiLayer), -100);
        // MainCamara goes on the main camera here; its flash widget and time are set once the UI
        // exists.
        cam.gameObject.tag = "MainCamera";
        MainCamara flash = cam.gameObject.AddComponent<MainCamara>();

        // At z 900 the background sits behind the world objects. Its sprite shows the atlas
        // texture registered as "sky_01"; ChangeBGButton in the lobby is later given this same
        // sprite.
        GameObject background = Make("Background", null, 0, 0);
        background.transform.localPosition = new Vector3(0, 0, 900);
        // The atlas holds two textures, each registered under a name and a GUID, and the sprite is
        // set by looking up the GUID of "sky_01".
        SmoothMoves.TextureAtlas atlas = ScriptableObject.CreateInstance<SmoothMoves.TextureAtlas>();
        atlas.name = "BackgroundAtlas";
        atlas.AddTexture("sky_01", "guid-sky_01");
        atlas.AddTexture("bg_cloud", "guid-bg_cloud");
        SmoothMoves.Sprite bgSprite = background.AddComponent<SmoothMoves.Sprite>();
        bgSprite.atlas = atlas;
        bgSprite.textureGUID = atlas.GetTextureGUIDFromName("sky_01");

        // The two line objects sit at 0.5 h and 0.2 h (480 and 192 on 1920 pixels) and start
        // inactive; they are only handed to the spawn manager as its washingLineObject array.
        GameObject line1 = Make("WashingLine1", null, 0, h * 0.5f);
        GameObject line2 = Make("WashingLine2", null, 0, h * 0.2f);
        line1.SetActive(false);
        line2.SetActive(false);

        GameObject finger = Make("FingerBox", null);
        finger.tag = "Player";
        // The finger box is a trigger sphere 30 world units, so 30 pixels, across its radius,
        // tagged "Player"; FingerBox gets the main camera.
        SphereCollider fingerCol = finger.AddComponent<SphereCollider>();
        fingerCol.radius = 30;
        fingerCol.isTrigger = true;
        finger.AddComponent<FingerBox>().mainCamera = cam;

        // ---- managers
        GameObject spawnGo = Make("EiSpawnManager", null);
        EiSpawnManager spawn = spawnGo.AddComponent<EiSpawnManager>();
        // Rays hang 40 below their pegs: line 1 at screen y 0.75 h * 2 - 40, line 2 lower.
        spawn.startPoint = Make("startPoint", spawnGo, -h * 0.4f, h * 0.6f);
        spawn.endPoint = Make("endPoint", spawnGo, h * 0.4f, h * 0.6f);
        spawn.startPoint2 = Make("startPoint2", spawnGo, -h * 0.4f, h * 0.3f);
        spawn.endPoint2 = Make("endPoint2", spawnGo, h * 0.4f, h * 0.3f);
        // The box sits by the collect pipe, lower left.
        spawn.eiBoxEntrancePoint = Make("eiBoxEntrancePoint", spawnGo, -h * 0.45f, -h * 0.5f);
        // Both box points sit at x -0.45 h; the entrance is 0.3 h above the box itself.
        spawn.eiBoxPoint = Make("eiBoxPoint", spawnGo, -h * 0.45f, -h * 0.8f);
        spawn.PegPrefab = Prefabs.Peg;
        spawn.washingLineObject = new GameObject[] { line1, line2 };
        // An empty array rather than null.
        spawn.eiChangeTimeTable = new int[0];
        spawn.badEiPrefab = Prefabs.BadEi;
        spawn.musikuiPrefab = Prefabs.Musikui;
        spawn.shokuninEiChangeInfo = Prefabs.ShokuninChange;
        // Five stage tables, one per stage index 0 to 4; Prefabs.StageRawEi and StageRareEi are
        // read at those same five indexes.
        spawn.stageInfomation = new StageAppearTable[5];
        for (int s = 0; s < 5; s++)
        {
            StageAppearTable table = new StageAppearTable();
            // Each listed ray kind becomes one appear entry, its prefab found in Prefabs.Ei by the
            // enum's value and given a one-entry probability table of 1.
            EiObject.EI_INDEX[] raw = Prefabs.StageRawEi[s];
            table.appearEi = new EiAppearTable[raw.Length];
            for (int k = 0; k < raw.Length; k++)
            {
                table.appearEi[k] = new EiAppearTable();
                table.appearEi[k].prefab = Prefabs.Ei[(int)raw[k]];
                table.appearEi[k].AppearProbablityTable = new float[] { 1 };
            }
            // Two lines, as the continue data is laid out (ContinueManager saves two-line rounds);
            // the dark-mode stages (all but the first) hang 12, the most tickets the popup offers.
            table.eiCount = s == 0 ? 2 : 6;
            // Every stage is set to two lines; the rare ray also comes from Prefabs.Ei by enum
            // value.
            table.bDoubleLine = true;
            table.rareEiPrefab = Prefabs.Ei[(int)Prefabs.StageRareEi[s]];
            spawn.stageInfomation[s] = table;
        }

        // EiPrefabsManager gets the same Prefabs.Ei array the stage tables index into.
        Make("EiPrefabsManager", null).AddComponent<EiPrefabsManager>().eiPrefabs = Prefabs.Ei;

        // The texture manager takes Prefabs' name lists for rays and for items.
        EiTextureManager textures = Make("EiTextureManager", null).AddComponent<EiTextureManager>();
        textures.textureNameList = Prefabs.EiTextureNames;
        textures.itemTextureNameList = Prefabs.ItemTextureNames;

        // One weather table per stage; the backgrounds come from Prefabs.Backgrounds.
        WeatherManager weather = Make("WeatherManager", null).AddComponent<WeatherManager>();
        weather.backGroundList = Prefabs.Backgrounds;
        weather.weatherTableByStage = new WeatherProbablity[5];
        for (int s = 0; s < 5; s++)
        {
            WeatherProbablity w = new WeatherProbablity();
            // The first stage is always fine; the others draw 4:3:2:1.
            w.fine = s == 0 ? 1 : 4;
            w.cloud = s == 0 ? 0 : 3;
            w.rain = s == 0 ? 0 : 2;
            w.thunder = s == 0 ? 0 : 1;
            weather.weatherTableByStage[s] = w;
        }

        TimeManager time = Make("TimeManager", null).AddComponent<TimeManager>();
        time.timeTableBySecond = new TimeTableWeather[5];
        for (int s = 0; s < 5; s++)
        {
            // Seconds: short rounds, longer on later stages and in worse weather.
            TimeTableWeather t = new TimeTableWeather();
            // Stage 0 gives fine 30, cloud 40, rain 50 and thunder 50; each later stage adds 10 to
            // all four, so stage 4 gives 70, 80, 90 and 90.
            t.fine = 30 + 10 * s;
            t.cloud = 40 + 10 * s;
            t.rain = 50 + 10 * s;
            t.thunder = 50 + 10 * s;
            time.timeTableBySecond[s] = t;
        }

        ExpManager exp = Make("ExpManager", null).AddComponent<ExpManager>();
        // Ten rising values, from 20 to 1600.
        exp.expTable = new int[] { 20, 60, 120, 200, 300, 450, 650, 900, 1200, 1600 };

        // Three sources under one object: music, environment and effects.
        GameObject soundGo = Make("SoundManager", null);
        SoundManager sound = soundGo.AddComponent<SoundManager>();
        sound.bgmSource = Make("BGM", soundGo).AddComponent<AudioSource>();
        sound.environmentSource = Make("Environment", soundGo).AddComponent<AudioSource>();
        sound.effectSource = Make("SE", soundGo).AddComponent<AudioSource>();
        // Music and effect clips use bare lowercase names, environment clips the "env_" prefix.
        sound.bgmClipList = Clips(typeof(SoundManager.BGM_SOUND_TYPE), "");
        sound.effectClipList = Clips(typeof(SoundManager.SE_SOUND_TYPE), "");
        sound.environmentClipList = Clips(typeof(SoundManager.ENVIRONMENT_SOUND_TYPE), "env_");
        // The music source starts with the first music clip; music and environment loop, effects
        // do not.
        sound.bgmSource.clip = sound.bgmClipList[0];
        sound.bgmSource.loop = true;
        sound.environmentSource.loop = true;

        // The effect manager is made here and handed to Prefabs.
        Prefabs.SetEffects(Make("EffectManager", null).AddComponent<EffectManager>());

        // The fly is the only enemy prefab. The per-weather values run from 0.7 for fine down to
        // 0.3 for rain and thunder; checkTime is 5 and limitSpawnCount 3.
        EnemySpawnManager enemies = Make("EnemySpawnManager", null).AddComponent<EnemySpawnManager>();
        enemies.enemyPrefabs = new GameObject[] { Prefabs.Fly };
        enemies.checkTime = 5;
        enemies.fineAppearProbablity = 0.7f;
        enemies.cloudAppearProbablity = 0.5f;
        enemies.rainAppearProbablity = 0.3f;
        enemies.thunderAppearProbablity = 0.3f;
        enemies.limitSpawnCount = 3;

        // Stage 0 lists two cook items, stages 1 and 2 seven each.
        ItemStageManager itemStages = Make("ItemStageManager", null).AddComponent<ItemStageManager>();
        itemStages.stage0 = new CookItem.COOKITEM[] { CookItem.COOKITEM.MIRIN, CookItem.COOKITEM.EIYOU_DRINK };
        itemStages.stage1 = new CookItem.COOKITEM[] {
            CookItem.COOKITEM.SALAD_OIL, CookItem.COOKITEM.GANSOUZAI, CookItem.COOKITEM.SMOKECHIP, CookItem.COOKITEM.ANIMAL,
            CookItem.COOKITEM.SAME_BLOOD, CookItem.COOKITEM.MAGIC_POWDER, CookItem.COOKITEM.COLOR_SYRUP };
        itemStages.stage2 = new CookItem.COOKITEM[] {
            CookItem.COOKITEM.TENGUNO_UCHIWA, CookItem.COOKITEM.KAIYOU, CookItem.COOKITEM.OGAKUZU, CookItem.COOKITEM.INISIENOSUNA,
            CookItem.COOKITEM.ARAJIO, CookItem.COOKITEM.WAIHANOKAZE, CookItem.COOKITEM.HORROR };

        Make("wwwTime", null).AddComponent<wwwTime>();

        AdfurikunUtility adfurikun = Make("AdfurikunUtility", null).AddComponent<AdfurikunUtility>();
        adfurikun.bannerAd = new AdfurikunBannerAd[2];
        for (int i = 0; i < 2; i++)
        {
            adfurikun.bannerAd[i] = new AdfurikunBannerAd();
            adfurikun.bannerAd[i].androidAppID = "YOUR_ADFURIKUN_BANNER_APP_ID_" + i;
        }

        // Array.Clone gives the listener its own arrays, so writes to them leave Prefabs' arrays
        // as they were.
        PurchaseListener purchases = Make("PurchaseListener", null).AddComponent<PurchaseListener>();
        purchases.coinProductIds = (string[])Prefabs.CoinProductIds.Clone();
        purchases.coinAmounts = (int[])Prefabs.CoinAmounts.Clone();

        // ---- UI
        GameObject ui = UiRoot();

        // Made right after UiRoot, this top-level object and the UISpawnManager after it are
        // already on the UI layer.
        UiPanelManager panels = Make("UiPanelManager", null).AddComponent<UiPanelManager>();
        panels.uiRoot = ui;

        // The debug flag comes from the --debug option or DEBUG_TEXT; 20 is its cacheCount, and
        // flow texts come from Prefabs.FlowText.
        UISpawnManager uiSpawn = Make("UISpawnManager", null).AddComponent<UISpawnManager>();
        uiSpawn.bDebug = DebugText;
        uiSpawn.cacheCount = 20;
        uiSpawn.flowTextLabel = Prefabs.FlowText;
        // The layer is set again explicitly before the UI children below are made.
        layer = UiLayer;
        // The camera's flash: a white full-screen widget over everything, hidden between flashes.
        UITexture white = Make("Flash", ui).AddComponent<UITexture>();
        white.mainTexture = new Texture2D(4, 4);
        // At z -480 the flash is nearer the UI camera (-500) than any other UI object built here,
        // including the debug texts at -450 and the cook shop at -200.
        white.transform.localPosition = new Vector3(0, 0, -480);
        white.gameObject.SetActive(false);
        // The main camera's MainCamara gets this widget and a flash time of 0.5.
        flash.flashWidget = white;
        flash.flashTime = 0.5f;
        // Debug texts go under their own object at z -450, in front of the panels and behind the
        // flash.
        uiSpawn.parentPanel = Make("DebugTexts", ui);
        uiSpawn.parentPanel.transform.localPosition = new Vector3(0, 0, -450);

        // The HUD shown all the time: coins, level, exp, the shop button, the banner.
        GameObject mainPanel = Panel("MainPanel", ui);
        // The HUD labels sit at h - 80, 80 pixels below the top edge; the coin label carries its
        // own script.
        mainPanel.AddComponent<MainPanel>();
        Label("CoinLabel", mainPanel, "0", -300, h - 80).gameObject.AddComponent<CoinLabel>();
        // The level and exp labels belong to MainPanel but are wired back into the ExpManager made
        // earlier.
        exp._levelLabel = Label("LevelLabel", mainPanel, "1", 150, h - 80);
        exp._expLabel = Label("ExpLabel", mainPanel, "0/0", 350, h - 80);
        // The shop button starts with the ticket icon; both sprite names are given so ShopButton
        // can switch between them.
        GameObject shop = Make("ShopButton", mainPanel, 450, h - 200);
        shop.AddComponent<UIButton>();
        shop.AddComponent<UIButtonSound>();
        ShopButton shopButton = shop.AddComponent<ShopButton>();
        shopButton.ticketSpriteName = "ui_icon_ticket";
        shopButton.shopSpriteName = "ui_icon_shop";
        shopButton.iconSprite = Sprite("icon", shop, "ui_icon_ticket");
        // The banner sits at -h + 60, near the bottom edge.
        GameObject banner = Make("BannerObject", mainPanel, 0, -h + 60);
        banner.AddComponent<UISprite>().spriteName = "ui_banner";
        banner.AddComponent<BannerObject>();

        // The lobby gets the background sprite fetched back from the background object, the cook
        // shop is built before BuildInGame, and its panel goes to the shop button; BuildInGame
        // wires its time label into the TimeManager passed in.
        BuildLobby(ui, mainPanel, background.GetComponent<SmoothMoves.Sprite>());
        GameObject cookShop = BuildCookShop(ui);
        shopButton.shopPanel = cookShop;
        BuildInGame(ui, time);

        // The cook shop is the only entry in staticPanelList.
        panels.staticPanelList = new GameObject[] { cookShop };

        // UIPanelChecker lives outside the UI root; its cook panel is the real cook shop built
        // above.
        GameObject checkerGo = Make("UIPanelChecker", null);
        UIPanelChecker checker = checkerGo.AddComponent<UIPanelChecker>();
        checker.cookPanel = cookShop;
        // The other panels it names are popups here (loaded from Panel/...): stand-ins, never shown.
        checker.collectPanel = Make("collectPanel", checkerGo);
        checker.itemPanel = Make("itemPanel", checkerGo);
        checker.GetEiPanel = Make("GetEiPanel", checkerGo);
        checker.missionPanel = Make("missionPanel", checkerGo);
        checker.popupPanel = Make("popupPanel", checkerGo);
        checker.ticketPanel = Make("ticketPanel", checkerGo);
        // Enumerating a Transform yields its direct children only, so just the six objects made
        // above are deactivated, not the cook shop.
        foreach (Transform t in checkerGo.transform)
        {
            t.gameObject.SetActive(false);
        }
        // The shop button's ticket panel is the checker's object, made above.
        shopButton.ticketPanel = checker.ticketPanel;

        // The cook shop closes through the panel checker, which hides the scene's shop panels.
        UIButtonMessage close = Button("CookClose", cookShop, "Close", 0, -420).AddComponent<UIButtonMessage>();
        // The close button is a child of the cook shop; its UIButtonMessage calls AllPanelClear on
        // the checker object, which is why it is made last, once the checker exists.
        close.target = checkerGo;
        close.functionName = "AllPanelClear";
    }

    /// <summary>
    /// The lobby (StartPanel): the boat carousel with its text box and dark-mode box, and the menu
    /// buttons.
    /// </summary>
    static void BuildLobby(GameObject ui, GameObject mainPanel, SmoothMoves.Sprite background)
    {
        float h = HalfHeight;
        // The lobby panel holds the StartPanel script alongside its children.
        GameObject lobby = Panel("StartPanel", ui);
        lobby.AddComponent<StartPanel>();

        // ---- the boat carousel
        UIDraggablePanel drag;
        // The boat carousel sits 250 above centre with 500-wide cells; center is the grid's
        // UICenterOnChild, shared by the start, dark-mode and yami-start buttons and the mode
        // helper.
        UIGrid grid = Carousel("Boat", lobby, 250, 500, out drag);
        UICenterOnChild center = grid.GetComponent<UICenterOnChild>();
        // The three arrays run in parallel by boat index: item_3 is "Harbour" at x 1500, level
        // lock 3, cost 300, dark name "Dark harbour" and text "Hang the rays of the harbour to
        // dry.".
        string[] boatNames = { "First drying", "Beach", "Forest", "Harbour", "Deep sea" };
        int[] boatLock = { 0, 0, 1, 3, 5 };
        int[] boatCost = { 0, 0, 100, 300, 600 };
        BoatItem[] boats = new BoatItem[boatNames.Length];
        for (int i = 0; i < boats.Length; i++)
        {
            GameObject item = CarouselItem(grid, "item_" + i, i);
            GameObject character = Make("character", item, 0, 50);
            character.AddComponent<Animation>().AddClip("RotateY", 0.5f);
            Sprite("sprite", character, "boat_" + i);
            BoatItem boat = item.AddComponent<BoatItem>();
            // The boat index is the loop index cast to BOAT_ITEM, so array order has to match that
            // enum's values.
            boat.boatIndex = (BoatItem.BOAT_ITEM)i;
            boat.name = boatNames[i];
            boat.desc = "Hang the rays of the " + boatNames[i].ToLowerInvariant() + " to dry.";
            boat.coinCost = boatCost[i];
            boat.levelLock = boatLock[i];
            boat.yamiName = "Dark " + boatNames[i].ToLowerInvariant();
            boat.yamiDesc = "Tickets put rare rays on the line.";
            boats[i] = boat;
        }
        // The page arrows sit at x -450 and 450, level with the carousel.
        GameObject left = PageButton("BoatLeft", lobby, drag, grid, PageMoveButtonForDragPanel.DIRECTION.LEFT, -450, 250);
        GameObject right = PageButton("BoatRight", lobby, drag, grid, PageMoveButtonForDragPanel.DIRECTION.RIGHT, 450, 250);
        // One dot per boat, 50 above centre.
        IndigateBall dots = Dots("BoatDots", lobby, 50, boats.Length);

        // ---- the message window: the boat's text box or the dark-mode boxes
        GameObject window = Make("MessageWindow", lobby, 0, -200);
        window.AddComponent<Animation>().AddClip("RotateY", 0.5f);
        UISprite windowSprite = Sprite("window", window, "ui_messagebox_default");
        UILabel[] descLabels;
        // The box's three labels come back in descLabels for the mode helper below.
        ItemDescChanger desc = DescBox("BoatDesc", window, 0, false, out descLabels);

        // The first dark-mode box shows the name, the text and "Tickets: N", with a Next button to
        // its right.
        GameObject yami1 = Make("YamiText1", window);
        YamiMessageBox yamiBox = yami1.AddComponent<YamiMessageBox>();
        yamiBox.ticketCountFormat = "Tickets: {0}";
        yamiBox._nameLabel = Label("yamiName", yami1, "", 0, 80);
        yamiBox._descLabel = Label("yamiDesc", yami1, "", 0, 0);
        yamiBox._countLabel = Label("yamiCount", yami1, "", 0, -80);
        // YamiNextButton gets the mode helper once the helper exists, further down.
        GameObject next = Button("YamiNext", yami1, "Next", 300, -80);
        YamiNextButton yamiNext = next.AddComponent<YamiNextButton>();

        GameObject yami2 = Make("YamiText2", window);
        // The second dark-mode box holds the ticket popup, the count button and list, the ticket
        // sprite and the start button.
        GameObject popup = Make("TicketPopup", yami2, -150, 60);
        UIPopupList popupList = popup.AddComponent<UIPopupList>();
        popupList.textLabel = Label("selection", popup, "");
        // TicketPopupBox formats counts with two digits, so 5 tickets shows as "05 tickets" and 12
        // as "12 tickets"; its count label is a separate label to the right.
        TicketPopupBox popupBox = popup.AddComponent<TicketPopupBox>();
        // Two digits first: YamiStartButton reads the count from the first two characters.
        popupBox.countFormat = "{0:D2} tickets";
        popupBox.ticketCountLabel = Label("ticketCount", yami2, "", 150, 60);
        GameObject countButton = Button("TicketCountButton", yami2, "Count", -150, -40);
        SelectTicketCountButton selectCount = countButton.AddComponent<SelectTicketCountButton>();
        // Twelve entries "ticket1" to "ticket12", 40 apart downward from y 0, each labelled "N
        // tickets" with count N and linked to the count button.
        GameObject list = Make("TicketList", yami2, -150, -140);
        TicketDragPanel ticketList = list.AddComponent<TicketDragPanel>();
        ticketList.itemList = new GameObject[12];
        for (int i = 0; i < ticketList.itemList.Length; i++)
        {
            GameObject entry = Make("ticket" + (i + 1), list, 0, -40 * i);
            entry.AddComponent<UILabel>().text = string.Format("{0} tickets", i + 1);
            TicketCountItem countItem = entry.AddComponent<TicketCountItem>();
            countItem.count = i + 1;
            countItem.ticketButton = selectCount;
            entry.SetActive(false);
            ticketList.itemList[i] = entry;
        }
        // The list and all its entries start inactive, so Player.FindActive skips them until they
        // are activated.
        list.SetActive(false);
        selectCount.dragPanel = list;
        selectCount.ticketPopup = popupBox;
        GameObject yamiCount = Make("YamiCount", yami2, 150, -40);
        yamiCount.AddComponent<UISprite>().spriteName = "ui_yami_ticket_count_black";
        yamiCount.AddComponent<YamiCountSprite>();
        // The start button reads the popup list and the carousel's centring; startDrypanel is left
        // null.
        GameObject yamiStart = Button("YamiStart", yami2, "Start", 300, -120);
        YamiStartButton yamiStartButton = yamiStart.AddComponent<YamiStartButton>();
        yamiStartButton._popupList = popupList;
        yamiStartButton.uiCenter = center;
        yamiStartButton.startDrypanel = null;
        // Nothing to close: the lobby stays and StartDryPanel opens over it (NotifyAndDestroy(null)
        // does nothing).
        yamiStartButton.parentPanel = null;
        // Both dark-mode boxes start inactive, so the plain text box is what shows at first.
        yami1.SetActive(false);
        yami2.SetActive(false);

        // The helper sits on the window and switches between its boxes; its illustration object is
        // the first boat item.
        UraModeChangeHelper helper = window.AddComponent<UraModeChangeHelper>();
        helper.windowSprite = windowSprite;
        helper.illustObject = boats[0].gameObject;
        helper.yamiTextBox_1 = yami1;
        helper.yamiTextBox_2 = yami2;
        helper.basicMessageBox = desc.gameObject;
        helper._centerGrid = center;
        List<UILabel> textLabels = new List<UILabel>(descLabels);
        textLabels.Add(yamiBox._nameLabel);
        textLabels.Add(yamiBox._descLabel);
        textLabels.Add(yamiBox._countLabel);
        // Six labels in all: the plain box's name, text and cost, then the dark box's name, text
        // and count.
        helper.TextLabelArray = textLabels.ToArray();
        yamiNext.uraHelper = helper;

        // The dark-mode button shares the helper, the centring and the first dark-mode box.
        GameObject dark = Button("DarkButton", lobby, "Dark mode", 350, -450);
        ChangeDarkButton darkButton = dark.AddComponent<ChangeDarkButton>();
        darkButton._helper = helper;
        darkButton._centerGrid = center;
        darkButton._messageBox = yamiBox;

        // The start button sits at (0, -450) and finds the centred boat through center.
        GameObject start = ImageButton("BoatStart", lobby, "Start", 0, -450);
        start.AddComponent<BoatStartButton>().uiCenter = center;

        // The carousel's script: each time the lobby is shown, it scrolls to the last stage.
        GameObject selector = Make("BoatSelectPanel", lobby);
        // _executeButton and _button are the same UIImageButton, and _grid and _uiGrid the same
        // grid.
        SelectBoatPanel boatPanel = selector.AddComponent<SelectBoatPanel>();
        boatPanel._grid = grid;
        boatPanel._executeButton = start.GetComponent<UIImageButton>();
        boatPanel.descBox = desc;
        boatPanel.indigateBall = dots;
        boatPanel.buyButtonText = "Start";
        boatPanel._helper = helper;
        boatPanel._button = start.GetComponent<UIImageButton>();
        // The label and sprite are found by the names ImageButton gave them.
        boatPanel._label = start.transform.FindChild("Label").GetComponent<UILabel>();
        boatPanel.buttonText = "Start";
        boatPanel.buttonTextImage = start.transform.FindChild("Sprite").gameObject;
        boatPanel._uiGrid = grid;
        boatPanel._dragPanel = drag;

        // ---- menu buttons
        GameObject collect = Button("CollectButton", lobby, "Collection", -400, -700);
        collect.AddComponent<PopupPanelButton>().panel = UiPanelManager.UI_PANEL.COLLECTION;
        GameObject collectNew = Sprite("newIcon", collect, "ui_new", 60, 40).gameObject;
        collectNew.SetActive(false);
        collect.AddComponent<CollectButton>().newIcon = collectNew;

        GameObject mission = Button("MissionButton", lobby, "Missions", -200, -700);
        mission.AddComponent<PopupPanelButton>().panel = UiPanelManager.UI_PANEL.MISSION;
        GameObject missionNew = Sprite("newIcon", mission, "ui_new", 60, 40).gameObject;
        missionNew.SetActive(false);
        mission.AddComponent<MissionButton>().newIcon = missionNew;

        // The port and help buttons carry only PopupPanelButton with their panel kind; collection
        // and missions also get their own script and a hidden "new" icon.
        Button("MinatoButton", lobby, "My port", 0, -700).AddComponent<PopupPanelButton>().panel = UiPanelManager.UI_PANEL.ORENOMINATO;
        Button("HelpButton", lobby, "Help", 200, -700).AddComponent<PopupPanelButton>().panel = UiPanelManager.UI_PANEL.HELP;
        // ChangeBG gets the background sprite built in BuildMain.
        Button("ChangeBGButton", lobby, "Sky", 400, -700).AddComponent<ChangeBG>()._sprite = background;
        Button("WebLinkButton", lobby, "Web", 400, -800).AddComponent<WebLinkButton>().url = "http://example.com/";
    }

    /// <summary>The cook shop opened by the shop button while drying: every cook item in a carousel.</summary>
    static GameObject BuildCookShop(GameObject ui)
    {
        // At z -200 the shop sits in front of the other panels.
        GameObject shop = Panel("CookShopPanel", ui);
        shop.transform.localPosition = new Vector3(0, 0, -200);
        Label("cookTitle", shop, "Cook items", 0, 600);
        UIDraggablePanel drag;
        // Cook carousel: 300 above centre, 400-wide cells.
        UIGrid grid = Carousel("Cook", shop, 300, 400, out drag);
        string[] items = System.Enum.GetNames(typeof(CookItem.COOKITEM));
        // The loop starts at 1, so the first enum name gets no item and there are one fewer items
        // than names.
        for (int i = 1; i < items.Length; i++)
        {
            // Two digits keep the grid's name order equal to the item order.
            GameObject go = CarouselItem(grid, string.Format("item_{0:D2}", i - 1), i - 1);
            // Item i - 1 uses texture name i - 1, so Prefabs.ItemTextureNames needs at least as
            // many entries as there are items.
            Make("icon", go).AddComponent<UITexture>().mainTexture = Resources.Load("item/" + Prefabs.ItemTextureNames[i - 1]) as Texture;
            CookItem item = go.AddComponent<CookItem>();
            // cookIndex is the loop index cast to COOKITEM while the name comes from position i;
            // both agree when the enum values run 0, 1, 2 in order.
            item.cookIndex = (CookItem.COOKITEM)i;
            item.itemCount = 3;
            // Names come from Title: SALAD_OIL gives "Salad Oil" and the text "Salad Oil: lasts
            // three dryings."; every item costs 50 and holds a count of 3.
            item.name = Title(items[i]);
            item.desc = Title(items[i]) + ": lasts three dryings.";
            item.coinCost = 50;
            item.levelLock = 0;
        }
        PageButton("CookLeft", shop, drag, grid, PageMoveButtonForDragPanel.DIRECTION.LEFT, -450, 300);
        PageButton("CookRight", shop, drag, grid, PageMoveButtonForDragPanel.DIRECTION.RIGHT, 450, 300);
        UILabel[] labels;
        ItemDescChanger desc = DescBox("CookDesc", shop, 0, true, out labels);
        // One dot per item, matching the item count above.
        IndigateBall dots = Dots("CookDots", shop, 150, items.Length - 1);

        GameObject buy = ImageButton("BuyCook", shop, "Buy", 0, -300);
        // The buy button gets the shop as its parent panel.
        buy.AddComponent<BuyCookItem>().parentPanel = shop;

        // SelectCookPanel sits on the shop object itself, not on a child.
        SelectCookPanel panel = shop.AddComponent<SelectCookPanel>();
        panel._grid = grid;
        panel._executeButton = buy.GetComponent<UIImageButton>();
        panel.descBox = desc;
        panel.indigateBall = dots;
        panel.buyButtonText = "Buy";

        // The shop is inactive when the scene loads.
        shop.SetActive(false);
        return shop;
    }

    /// <summary>The drying HUD (InGamePanel): time, gauge, collect pipe, auto button, camera, fans.</summary>
    static void BuildInGame(GameObject ui, TimeManager time)
    {
        // h is 960 on 1920 pixels, so positions written as -h + 250 come out 250 above the bottom
        // edge.
        float h = HalfHeight;
        // Active while the scene loads, so it and its parts register in Awake; AutoButtonActivate
        // then hides it on the first frame and whenever no round runs (StartFishing shows it).
        GameObject panel = Panel("InGamePanel", ui);
        // InGamePanel and AutoButtonActivate both sit on the panel object itself.
        panel.AddComponent<InGamePanel>();
        panel.AddComponent<AutoButtonActivate>();

        // The time label is wired into the TimeManager made in BuildMain.
        time.remainTimeLabel = Label("TimeLabel", panel, "00:00:00", 0, h - 200);

        GameObject gauge = Make("DrySpeedGauge", panel, 0, h - 280);
        // The gauge starts empty, at a slider value of 0.
        gauge.AddComponent<UISlider>().sliderValue = 0;
        Sprite("bar", gauge, "ui_gauge");
        gauge.AddComponent<DrySpeedGaugeBar>();

        // The collect pipe sits at the panel's centre; its red overlay starts inactive.
        GameObject pipe = Make("CollectPipe", panel);
        pipe.AddComponent<UIButton>();
        Sprite("pipe", pipe, "ui_pipe");
        CollectPipe collectPipe = pipe.AddComponent<CollectPipe>();
        collectPipe.redButton = Sprite("red", pipe, "ui_pipe_red").gameObject;
        collectPipe.redButton.SetActive(false);

        // The auto button carries its own looping AudioSource with the "se_vacuum" clip, and that
        // source is handed to AutoCollectButton.
        GameObject auto = Button("AutoCollectButton", panel, "Auto", -350, -h + 250);
        AudioSource vacuum = auto.AddComponent<AudioSource>();
        vacuum.clip = Clip("se_vacuum");
        vacuum.loop = true;
        AutoCollectButton autoButton = auto.AddComponent<AutoCollectButton>();
        autoButton.vacumSound = vacuum;

        // The camera button mirrors the auto button at x 350 and is given that AutoCollectButton.
        GameObject camera = Make("CameraButton", panel, 350, -h + 250);
        camera.AddComponent<UIButton>();
        Sprite("Background", camera, "shutter_reg");
        camera.AddComponent<CameraButton>().autoButton = autoButton;

        // The cook sprite, the drive label and the buff icons line up at h - 350, left, centre and
        // right.
        Sprite("CookSprite", panel, "ui_cook", -350, h - 350).gameObject.AddComponent<CookSprite>();
        Make("DriveLabel", panel, 0, h - 350).AddComponent<DriveLabel>();
        Make("BuffIconManager", panel, 350, h - 350).AddComponent<BuffIconManager>();

        // The fan shop: small, medium and large fans speed drying.
        GameObject fans = Make("FanPanel", panel, 0, -h + 500);
        UIDraggablePanel drag;
        // The fan carousel has 300-wide cells: item_0 to item_2 sit at x 0, 300 and 600.
        UIGrid grid = Carousel("Fan", fans, 0, 300, out drag);
        string[] fanNames = { "Small fan", "Medium fan", "Large fan" };
        for (int i = 0; i < fanNames.Length; i++)
        {
            GameObject go = CarouselItem(grid, "item_" + i, i);
            Sprite("icon", go, "fan_" + i);
            DryItem fan = go.AddComponent<DryItem>();
            fan.dryIndex = (DryItem.DRY_ITEM)i;
            fan.name = fanNames[i];
            fan.desc = fanNames[i] + ": the rays dry faster.";
            // Fan costs rise by 20: 20, 40 and 60 for the small, medium and large fan.
            fan.coinCost = 20 * (i + 1);
            fan.levelLock = 0;
        }
        PageButton("FanLeft", fans, drag, grid, PageMoveButtonForDragPanel.DIRECTION.LEFT, -250, 0);
        PageButton("FanRight", fans, drag, grid, PageMoveButtonForDragPanel.DIRECTION.RIGHT, 250, 0);
        UILabel[] labels;
        ItemDescChanger desc = DescBox("FanDesc", fans, -150, false, out labels);
        IndigateBall dots = Dots("FanDots", fans, -60, fanNames.Length);
        // BuyDryItem is given no parent panel.
        GameObject buy = ImageButton("BuyFan", fans, "Buy", 350, -150);
        buy.AddComponent<BuyDryItem>();
        // SelectDryItemPanel sits on the fan panel object, wired like the cook shop's panel.
        SelectDryItemPanel fanPanel = fans.AddComponent<SelectDryItemPanel>();
        fanPanel._grid = grid;
        fanPanel._executeButton = buy.GetComponent<UIImageButton>();
        fanPanel.descBox = desc;
        fanPanel.indigateBall = dots;
        fanPanel.buyButtonText = "Buy";
    }
}
