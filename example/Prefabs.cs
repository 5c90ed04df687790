// The game's prefabs and loadable assets, built from the game's real classes with the inspector
// values each one needs (art and sound are blank placeholders). Register() makes them inside
// Engine.AssetScope(), registers in Resources what the game loads by path, and keeps in the static
// fields below the prefabs that scene objects reference, so the scenes set the managers' fields
// from them. Register() may be called again after Engine.Reset(): it builds everything anew.
//
// Static fields (set by Register):
//   Ei[]              one ray prefab per EiObject.EI_INDEX value, in enum order (EiPrefabsManager.eiPrefabs);
//                     Ei[(int)i] is the ray i. Each: EiObject on the root (Rigidbody, HingeJoint),
//                     child "body" (BoneAnimation, clips "breath" and "rebound") with "Root/Bone"
//                     (SphereCollider trigger, radius 50) and bones "mouth", "ageing".
//   ChangeGroups      the change tables: ChangeGroups[g][0] is the raw ray that ages; its
//                     eiChangeInfo changes it into ChangeGroups[g][1] (the default) or one of the
//                     others (odds by weather and by the stage's cook items). Dried forms do not change.
//   StageRawEi[s]     the raw rays of stage s (for the stage appear tables), StageRareEi[s] the
//                     ray a ticket puts on the line (bRareEi: starts fully aged, changes by its table).
//   BadEi, Musikui    EiSpawnManager.badEiPrefab / musikuiPrefab (KOKUSARI / MUSIKUI).
//   ShokuninChange    EiSpawnManager.shokuninEiChangeInfo (stage 4 with the RECIPE item).
//   Peg               EiSpawnManager.PegPrefab (PegObject, kinematic Rigidbody, child "childPeg").
//   Fly               EnemySpawnManager.enemyPrefabs[0] (FlyObject, BoneAnimation, trigger tagged "enemy_object").
//   Effects[]         EffectManager's effects in EFFECT_TYPE order; SetEffects(manager) fills its fields.
//   Backgrounds[]     WeatherManager.backGroundList (fine, cloud, rain, thunder).
//   FlowText          UISpawnManager.flowTextLabel.
//   ZukanPage         the collection book's page (CollectPanel.itemPrefab): ZukanPageObject, four CollectItemUI slots.
//   EiTextureNames    EiTextureManager.textureNameList (index = EI_INDEX; textures at "ei/" + name).
//   ItemTextureNames  EiTextureManager.itemTextureNameList (COOKITEM value - 1; textures at "item/" + name).
//   CoinProductIds, CoinAmounts   the coin packs (PurchaseListener.coinProductIds / coinAmounts).
//   MinatoGrades()    a fresh copy of the port's grade table (OrenoMinatoPanel.minatoGradeTable).
//   Panels            every Panel/... prefab by its Resources path (also registered in Resources).
//   UiLayer           the layer of every UI prefab: the UI camera's cullingMask must include it
//                     (OrenoMinatoPanel asks NGUITools.FindCameraForLayer).
//
// Object names to tap, per popup (a clone's root is "<prefab>(Clone)"):
//   PopupMessagePanel: ok, yes, no (tap the root itself to close a tap-to-close message)
//   WaitPanel: -           CameraDescPanel: cameraDescClose      GetEiPanel: getEiClose
//   YamiTicketAnimationPanel: animClose
//   CoinPanel: coinPack0..coinPack2, coinClose
//   YamiTicketPanel: ticketLeft, ticketRight (carousel of "page 0..2" = 3/10/18 tickets), buyTicket,
//                    ticketCoin0..ticketCoin2 (coin packs), ticketClose
//   HelpPanel: helpNext, helpPrev, helpClose           LevelUpPanel: levelClose
//     (page arrows re-check themselves every 0.2 s, as the game's PageMoveButtonForDragPanel does:
//      wait 0.3 between taps on different arrows)
//   MissionPanel: missionClose                         OrenoMinatoPanel: tap the root (point bar), minatoClose
//   CollectPanel: one menu button per DataManager.COLLECT_TYPE, named after it (HAJIMETE_EI, BASE_EI, ...),
//                 zukanLeft, zukanRight, zukanBack; pages "page N" with slots slot0..slot3;
//                 the detail ("detail") is hidden by zukanBack
//   ResultPanel: rows eiItem0.., resultBack
//   StartDryPanel: dryStart, dryCancel
//   ScreenShotPanel_default: next, shotClose; share panel: facebook, twitter, album, comment (type into it),
//                            upload, shareClose
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;
using static Scenes;

public static class Prefabs
{
    /// <summary>
    /// Register assigns layer = UiLayer before it builds FlowText, the collection page and the
    /// popups, and layer = 0 before the textures, rays and world prefabs, so only the first group
    /// gets this layer.
    /// </summary>
    public const int UiLayer = 5;

    public static GameObject[] Ei;
    public static EiObject.EI_INDEX[][] ChangeGroups;
    public static EiObject.EI_INDEX[][] StageRawEi;
    public static EiObject.EI_INDEX[] StageRareEi;
    public static GameObject BadEi;
    public static GameObject Musikui;
    public static EiChangeInfomation[] ShokuninChange;
    public static GameObject Peg;
    public static GameObject Fly;
    public static GameObject[] Effects;
    public static GameObject[] Backgrounds;
    public static GameObject FlowText;
    public static string[] EiTextureNames;
    public static string[] ItemTextureNames;
    public static GameObject ZukanPage;
    public static Dictionary<string, GameObject> Panels;

    /// <summary>
    /// The two arrays pair by index and must keep the same length: CoinPacks labels pack i with
    /// CoinAmounts[i] and gives its button CoinProductIds[i]. These ids hold no '.', so
    /// PurchaseListener.GetTicketCount gets -1 from LastIndexOf, switches on the whole id
    /// (Substring(0) of "coin_2" is "coin_2"), matches no ticket case and returns 0, which sends
    /// the purchase down the coin path that pays 5000.
    /// </summary>
    public static readonly string[] CoinProductIds = { "coin_1", "coin_2", "coin_3" };
    public static readonly int[] CoinAmounts = { 1000, 5000, 12000 };

    /// <summary>
    /// Order matters here: BuildTextures fills EiTextureNames, which BuildEi uses to size Ei;
    /// BuildEi builds every ray before its change tables read Ei; ZukanPage must exist before
    /// BuildCollectPanel takes it as its page prefab.
    /// </summary>
    public static void Register()
    {
        using (Engine.AssetScope())
        {
            // A new dictionary on each call, so after Engine.Reset a second Register holds only
            // the prefabs built in that call.
            Panels = new Dictionary<string, GameObject>();
            layer = 0;
            BuildTextures();
            BuildEi();
            BuildWorld();
            layer = UiLayer;
            FlowText = BuildFlowText();
            // Built before the popups because BuildCollectPanel copies ZukanPage into both of its
            // page prefab fields; if built later, that panel would get null, or the page from an
            // earlier Register.
            ZukanPage = BuildZukanPage();
            Panel("Panel/PopupMessagePanel", BuildPopupMessagePanel());
            Panel("Panel/WaitPanel", BuildWaitPanel());
            Panel("Panel/YamiTicketAnimationPanel", BuildYamiAnimationPanel());
            Panel("Panel/CoinPanel", BuildCoinPanel());
            Panel("Panel/YamiTicketPanel", BuildYamiTicketPanel());
            Panel("Panel/CameraDescPanel", BuildSimplePanel("CameraDescPanel", "cameraDesc",
                "Tap the camera button to take a picture of your drying rays.", "cameraDescClose"));
            Panel("Panel/GetEiPanel", BuildSimplePanel("GetEiPanel", "getEiText", "You got a new ray!", "getEiClose"));
            Panel("Panel/OrenoMinatoPanel", BuildOrenoMinatoPanel());
            Panel("Panel/StartDryPanel", BuildStartDryPanel());
            Panel("Panel/ResultPanel", BuildResultPanel());
            Panel("Panel/CollectPanel", BuildCollectPanel());
            Panel("Panel/ScreenShotPanel_default", BuildScreenShotPanel());
            Panel("Panel/HelpPanel", BuildHelpPanel());
            Panel("Panel/LevelUpPanel", BuildLevelUpPanel());
            Panel("Panel/MissionPanel", BuildMissionPanel());
        }
    }

    /// <summary>
    /// One path, two places: Panels keeps the prefab for direct use and Resources serves loads by
    /// path; a repeated path replaces the earlier Panels entry.
    /// </summary>
    static void Panel(string path, GameObject prefab)
    {
        Panels[path] = prefab;
        Resources.Register(path, prefab);
    }

    // ---------------------------------------------------------------- helpers

    static UITexture Tex(string name, GameObject parent, float x = 0, float y = 0)
    {
        // Every call makes its own 4x4 blank named after the object, so no two textures made here
        // are shared.
        UITexture tex = Make(name, parent, x, y).AddComponent<UITexture>();
        tex.mainTexture = Blank(name);
        return tex;
    }

    /// <summary>A button that closes the popup `root` through UiPanelManager.NotifyAndDestroy.</summary>
    static GameObject CloseButton(string name, GameObject root, GameObject parent = null)
    {
        // The button always starts at (0, -400) in its parent, and callers that need another spot
        // move it afterwards. Its CloseDestroyButton always targets root, even when parent is a
        // sub-object.
        GameObject go = Button(name, parent ?? root, "Close", 0, -400);
        go.AddComponent<CloseDestroyButton>().parent = root;
        return go;
    }

    static GameObject PanelRoot(string name)
    {
        GameObject root = Make(name, null);
        // Each popup root carries a UIPanel; BuildZukanDetail and BuildEiResultRow add their own
        // UIPanel in the same way.
        root.AddComponent<UIPanel>();
        return root;
    }

    static Texture2D Blank(string name)
    {
        // The blanks are only 4x4; the name is what tells one registered texture from another.
        Texture2D tex = new Texture2D(4, 4);
        tex.name = name;
        return tex;
    }

    // ---------------------------------------------------------------- textures

    static void BuildTextures()
    {
        // GetNames returns names in ascending value order, so entry i is the name of EI_INDEX
        // value i while the values run 0, 1, 2 without gaps; an entry BASEEI becomes "baseei" and
        // is registered at "ei/baseei".
        string[] eiNames = System.Enum.GetNames(typeof(EiObject.EI_INDEX));
        EiTextureNames = new string[eiNames.Length - 1];      // without MAX_COUNT
        for (int i = 0; i < EiTextureNames.Length; i++)
        {
            EiTextureNames[i] = eiNames[i].ToLowerInvariant();
            Resources.Register("ei/" + EiTextureNames[i], Blank(EiTextureNames[i]));
        }

        string[] itemNames = System.Enum.GetNames(typeof(CookItem.COOKITEM));
        ItemTextureNames = new string[itemNames.Length - 1];  // value 1 is the first name
        for (int i = 0; i < ItemTextureNames.Length; i++)
        {
            // Shifted one past NONE: MIRIN, value 1, becomes ItemTextureNames[0] = "mirin" at
            // "item/mirin", and RECIPE, value 35, lands at index 34, which matches CookItem's
            // value-minus-one rule.
            ItemTextureNames[i] = itemNames[i + 1].ToLowerInvariant();
            Resources.Register("item/" + ItemTextureNames[i], Blank(ItemTextureNames[i]));
        }
    }

    // ---------------------------------------------------------------- rays

    static EiObject.EI_INDEX[] G(params EiObject.EI_INDEX[] list)
    {
        // Lets each table row be written as an argument list; the params array comes back
        // unchanged, and C does the same for cook items.
        return list;
    }

    static CookItem.COOKITEM[] C(params CookItem.COOKITEM[] list)
    {
        return list;
    }

    /// <summary>
    /// Builds one ray per EI_INDEX value. It then walks the change groups to give each head its
    /// table and points and to sort the head into its stage's raw list or ticket slot. It ends with
    /// the bad rays and the RECIPE table.
    /// </summary>
    static void BuildEi()
    {
        // The collection book's groups (DataManager.GetColletTypeEiList) without the *_ADD
        // entries: the first ray ages and changes into one of the others.
        ChangeGroups = new EiObject.EI_INDEX[][] {
            G(EiObject.EI_INDEX.HAJIMETENOEI, EiObject.EI_INDEX.HAJIMETENOHIMONO, EiObject.EI_INDEX.HIMONOMODOKI, EiObject.EI_INDEX.MIRINBOSHI),
            G(EiObject.EI_INDEX.BASEEI, EiObject.EI_INDEX.HIMONOEI, EiObject.EI_INDEX.TOJIKOMORI, EiObject.EI_INDEX.KUNSEI, EiObject.EI_INDEX.MIRA, EiObject.EI_INDEX.ZOMBI),
            G(EiObject.EI_INDEX.MADARAMINI, EiObject.EI_INDEX.SHIOREMADARA, EiObject.EI_INDEX.DIAMONDPOLKA, EiObject.EI_INDEX.COLORFULDOTTO, EiObject.EI_INDEX.AKAMADARA, EiObject.EI_INDEX.PANDA, EiObject.EI_INDEX.SHINJITSU),
            G(EiObject.EI_INDEX.MIMI, EiObject.EI_INDEX.GAWAKIMIMI, EiObject.EI_INDEX.KUROMIMI, EiObject.EI_INDEX.MAGICIAN, EiObject.EI_INDEX.BUNNY, EiObject.EI_INDEX.BUTTAPANA),
            G(EiObject.EI_INDEX.MERON, EiObject.EI_INDEX.FLYFAN, EiObject.EI_INDEX.GPAN, EiObject.EI_INDEX.PITAPAN, EiObject.EI_INDEX.JAPAN),
            G(EiObject.EI_INDEX.KONOKO, EiObject.EI_INDEX.SABITANOKO, EiObject.EI_INDEX.HASAMI, EiObject.EI_INDEX.HANIWA, EiObject.EI_INDEX.KONOKI, EiObject.EI_INDEX.JASON),
            G(EiObject.EI_INDEX.SIBIRE, EiObject.EI_INDEX.SIBIREGAWAKI, EiObject.EI_INDEX.SHUNOSUKE, EiObject.EI_INDEX.SUNATOKEI, EiObject.EI_INDEX.GURUGURUMAKI, EiObject.EI_INDEX.METAPO, EiObject.EI_INDEX.KANDEN),
            G(EiObject.EI_INDEX.TSUNO, EiObject.EI_INDEX.TSUNOBOSI, EiObject.EI_INDEX.PEROPERO, EiObject.EI_INDEX.KABUTOMUSI, EiObject.EI_INDEX.ONI, EiObject.EI_INDEX.EICHANG),
            G(EiObject.EI_INDEX.KABUTOGANI, EiObject.EI_INDEX.WESTKABUTO, EiObject.EI_INDEX.KABU, EiObject.EI_INDEX.YAMINOKABUTO, EiObject.EI_INDEX.KABUKI),
            G(EiObject.EI_INDEX.KASUBE, EiObject.EI_INDEX.KASUBEHIMONO, EiObject.EI_INDEX.KASUBEI, EiObject.EI_INDEX.HASSURUKASUBE, EiObject.EI_INDEX.HUJIYAMA, EiObject.EI_INDEX.HYOUSIKI, EiObject.EI_INDEX.SPADE, EiObject.EI_INDEX.STROBERRY, EiObject.EI_INDEX.SKELETON),
            G(EiObject.EI_INDEX.TOBI, EiObject.EI_INDEX.TOBINOHIMONO, EiObject.EI_INDEX.KAWAITATOBI, EiObject.EI_INDEX.USEI, EiObject.EI_INDEX.ENGLAND, EiObject.EI_INDEX.MUBI, EiObject.EI_INDEX.DECO, EiObject.EI_INDEX.OHINASAMA, EiObject.EI_INDEX.MAHOTOBI),
            G(EiObject.EI_INDEX.SAKATA, EiObject.EI_INDEX.HIMONOSAKATA, EiObject.EI_INDEX.DRYSAKATA, EiObject.EI_INDEX.EINOKIGURUMI, EiObject.EI_INDEX.SAKA, EiObject.EI_INDEX.SIZA, EiObject.EI_INDEX.KUSHAKU, EiObject.EI_INDEX.EIJERU, EiObject.EI_INDEX.KINGMIRA),
            G(EiObject.EI_INDEX.URASHIMANOKAME, EiObject.EI_INDEX.IWASI, EiObject.EI_INDEX.CHONCHINGANKOU, EiObject.EI_INDEX.SHUMOKU, EiObject.EI_INDEX.MEGAMOUSE, EiObject.EI_INDEX.KINGVSKUJIRA, EiObject.EI_INDEX.NINGEN),
            G(EiObject.EI_INDEX.DARUMA, EiObject.EI_INDEX.DARUMAHIMONO, EiObject.EI_INDEX.GANSOUDARUMA, EiObject.EI_INDEX.KAGAMIMOCHI, EiObject.EI_INDEX.HYOUTAN, EiObject.EI_INDEX.RINGETSU, EiObject.EI_INDEX.KANDATA, EiObject.EI_INDEX.EIGGU, EiObject.EI_INDEX.MATORYOSI),
            G(EiObject.EI_INDEX.DONGARI, EiObject.EI_INDEX.DONGARIHIMONO, EiObject.EI_INDEX.MONODONGARI, EiObject.EI_INDEX.KAITO, EiObject.EI_INDEX.HUDE, EiObject.EI_INDEX.KOBURA, EiObject.EI_INDEX.OSHAKASAMA, EiObject.EI_INDEX.CRAPE, EiObject.EI_INDEX.KARAKASAOBAKE),
            G(EiObject.EI_INDEX.MANTA, EiObject.EI_INDEX.MANTAHIMONO, EiObject.EI_INDEX.HOSIMANTAREI, EiObject.EI_INDEX.KAERU, EiObject.EI_INDEX.MOMOIRODEVIL, EiObject.EI_INDEX.ENMANTADAIOU, EiObject.EI_INDEX.KURIMUKEIKI, EiObject.EI_INDEX.MANTOHAKUSHAKU, EiObject.EI_INDEX.MADAMUSUKI),
            G(EiObject.EI_INDEX.YAMINOTICKET_STAGE4, EiObject.EI_INDEX.HATO, EiObject.EI_INDEX.HANGA, EiObject.EI_INDEX.YAKIEIHIRE, EiObject.EI_INDEX.RYOSINOMAMORI, EiObject.EI_INDEX.KINNOEI, EiObject.EI_INDEX.HIMONOTSUMEAWASE, EiObject.EI_INDEX.EIRIAN, EiObject.EI_INDEX.EINOMURE),
        };
        // The stage of each group (its cook items raise the odds) and whether its raw ray is a
        // rare one that a ticket puts on the line.
        int[] groupStage = { 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4 };
        // groupStage and groupRare run parallel to ChangeGroups, with 17 entries each. The rare
        // group of stages 1 to 4 is the last of that stage's four groups (MERON, KABUTOGANI,
        // URASHIMANOKAME, YAMINOTICKET_STAGE4); stage 0 has only HAJIMETENOEI, which is not rare.
        bool[] groupRare = { false, false, false, false, true, false, false, false, true, false, false, false, true, false, false, false, true };
        // Row s holds stage s's items and is picked through stageItems[groupStage[g]]; the rows
        // are 2, 7, 7, 8 and 8 long, and SIBIRE_NOROI, ETERU and RECIPE appear in no row.
        CookItem.COOKITEM[][] stageItems = {
            C(CookItem.COOKITEM.MIRIN, CookItem.COOKITEM.EIYOU_DRINK),
            C(CookItem.COOKITEM.SALAD_OIL, CookItem.COOKITEM.GANSOUZAI, CookItem.COOKITEM.SMOKECHIP, CookItem.COOKITEM.ANIMAL,
              CookItem.COOKITEM.SAME_BLOOD, CookItem.COOKITEM.MAGIC_POWDER, CookItem.COOKITEM.COLOR_SYRUP),
            C(CookItem.COOKITEM.TENGUNO_UCHIWA, CookItem.COOKITEM.KAIYOU, CookItem.COOKITEM.OGAKUZU, CookItem.COOKITEM.INISIENOSUNA,
              CookItem.COOKITEM.ARAJIO, CookItem.COOKITEM.WAIHANOKAZE, CookItem.COOKITEM.HORROR),
            C(CookItem.COOKITEM.KAIBEN_DRYER, CookItem.COOKITEM.MINUSION, CookItem.COOKITEM.KINBACO_OSAKE, CookItem.COOKITEM.INDIAN_TEAR,
              CookItem.COOKITEM.GENTLEMAN_TANASIMI, CookItem.COOKITEM.TOTSUZEN_VIRUS, CookItem.COOKITEM.OTOMENO_KYUBI, CookItem.COOKITEM.INORI),
            C(CookItem.COOKITEM.MACHINE, CookItem.COOKITEM.SIOSAIMISTO, CookItem.COOKITEM.BOKUJU, CookItem.COOKITEM.DOKUSHIN,
              CookItem.COOKITEM.OHUKURO, CookItem.COOKITEM.ITO, CookItem.COOKITEM.RICHKASTARD, CookItem.COOKITEM.VODKA),
        };

        // count is the number of EI_INDEX values without MAX_COUNT, so Ei[(int)i] exists for every
        // ray that has a texture name.
        int count = EiTextureNames.Length;
        Ei = new GameObject[count];
        EiObject[] rays = new EiObject[count];
        for (int i = 0; i < count; i++)
        {
            // Every ray must exist before the group loop below, because ChangeTable reads Ei for
            // each entry's eiPrefab.
            rays[i] = BuildRay((EiObject.EI_INDEX)i);
            Ei[i] = rays[i].gameObject;
        }

        // Five stage lists, one for each stageItems row and each groupStage value from 0 to 4.
        List<EiObject.EI_INDEX>[] raw = new List<EiObject.EI_INDEX>[5];
        for (int s = 0; s < 5; s++)
        {
            raw[s] = new List<EiObject.EI_INDEX>();
        }
        StageRareEi = new EiObject.EI_INDEX[5];
        // Stage 0 has no rare group, so its ticket ray defaults to its own raw head, which gets no
        // bRareEi; the loop overwrites stages 1 to 4 with their rare groups.
        StageRareEi[0] = EiObject.EI_INDEX.HAJIMETENOEI;
        for (int g = 0; g < ChangeGroups.Length; g++)
        {
            EiObject.EI_INDEX[] group = ChangeGroups[g];
            EiObject head = rays[(int)group[0]];
            // from = 1 skips the head itself, so table[0] is group[1], the default form. For the
            // HAJIMETENOEI group that is HAJIMETENOHIMONO, followed by HIMONOMODOKI with MIRIN and
            // MIRINBOSHI with EIYOU_DRINK.
            head.eiChangeInfo = ChangeTable(group, 1, stageItems[groupStage[g]]);
            // Every head pays 5 coins and 3 exp, whether rare or not.
            head.coinPoint = 5;
            head.expPoint = 3;
            // A rare head is flagged and becomes its stage's ticket ray instead of joining the raw
            // list, so StageRawEi never offers it.
            if (groupRare[g])
            {
                head.bRareEi = true;
                StageRareEi[groupStage[g]] = group[0];
            }
            else
            {
                raw[groupStage[g]].Add(group[0]);
            }
            for (int k = 1; k < group.Length; k++)
            {
                // Forms in a rare group pay a flat 30 coins and 15 exp; other forms pay more the
                // later they stand in their group: k = 1 gives 12 and 6, and k = 8, the last of a
                // nine-ray group, gives 26 and 13.
                rays[(int)group[k]].coinPoint = groupRare[g] ? 30 : 10 + 2 * k;
                rays[(int)group[k]].expPoint = groupRare[g] ? 15 : 5 + k;
            }
        }
        StageRawEi = new EiObject.EI_INDEX[5][];
        for (int s = 0; s < 5; s++)
        {
            // Raw heads keep their group order: stage 1 gives BASEEI, MADARAMINI and MIMI, and
            // stage 0 gives HAJIMETENOEI alone.
            StageRawEi[s] = raw[s].ToArray();
        }

        // KOKUSARI and MUSIKUI head no group, so they keep the empty eiChangeInfo from BuildRay;
        // only their points are set here, 1 coin and 1 exp each.
        rays[(int)EiObject.EI_INDEX.KOKUSARI].coinPoint = 1;
        rays[(int)EiObject.EI_INDEX.KOKUSARI].expPoint = 1;
        rays[(int)EiObject.EI_INDEX.MUSIKUI].coinPoint = 1;
        rays[(int)EiObject.EI_INDEX.MUSIKUI].expPoint = 1;
        BadEi = Ei[(int)EiObject.EI_INDEX.KOKUSARI];
        Musikui = Ei[(int)EiObject.EI_INDEX.MUSIKUI];

        // group[0] is never read because from is 1, so MAX_COUNT, which has no prefab, never
        // indexes Ei. SHOKUNIN_RED is the default. The seven other entries add up to 14 for fine,
        // 21 for cloud, 28 for rain and 35 for thunder, and with an empty item list none of the
        // eight carries a cook item.
        ShokuninChange = ChangeTable(G(EiObject.EI_INDEX.MAX_COUNT,
            EiObject.EI_INDEX.SHOKUNIN_RED, EiObject.EI_INDEX.SHOKUNIN_ORANGE, EiObject.EI_INDEX.SHOKUNIN_YELLOW,
            EiObject.EI_INDEX.SHOKUNIN_GREEN, EiObject.EI_INDEX.SHOKUNIN_BLUE, EiObject.EI_INDEX.SHOKUNIN_BLUEVIOLET,
            EiObject.EI_INDEX.SHOKUNIN_PURPLE, EiObject.EI_INDEX.SHOKUNIN_RAINBOW), 1, new CookItem.COOKITEM[0]);
    }

    /// <summary>
    /// The change table for group[from..]: the first entry takes what the others leave of 100;
    /// each other entry adds 2/3/4/5 (fine/cloud/rain/thunder) and 8 while its cook item is held,
    /// so eight entries stay under 100.
    /// </summary>
    static EiChangeInfomation[] ChangeTable(EiObject.EI_INDEX[] group, int from, CookItem.COOKITEM[] items)
    {
        // One entry per member from `from` onward. Entry 0 gets a new WeatherProbablity with no
        // odds set here and NONE as its item; later entries get the fixed weather odds and, when
        // the stage has items, one item each.
        EiChangeInfomation[] table = new EiChangeInfomation[group.Length - from];
        for (int k = 0; k < table.Length; k++)
        {
            EiChangeInfomation info = new EiChangeInfomation();
            info.eiPrefab = Ei[(int)group[from + k]];
            info.weatherProbablity = new WeatherProbablity();
            info.cookInfo = new CookInfomation();
            info.cookInfo.cookItem = CookItem.COOKITEM.NONE;
            if (k > 0)
            {
                info.weatherProbablity.fine = 2;
                info.weatherProbablity.cloud = 3;
                info.weatherProbablity.rain = 4;
                info.weatherProbablity.thunder = 5;
                if (items.Length > 0)
                {
                    // (k - 1) % items.Length hands out the stage's items in order and would wrap
                    // only when a group has more other forms than its stage has items. KASUBE's
                    // seven other forms take stage 3's first seven items, KAIBEN_DRYER through
                    // OTOMENO_KYUBI.
                    info.cookInfo.cookItem = items[(k - 1) % items.Length];
                    info.cookInfo.cookProbablity = 8;
                }
            }
            table[k] = info;
        }
        return table;
    }

    /// <summary>
    /// EiObject receives the body as eiObject, and the change table starts empty; BuildEi replaces
    /// it only on group heads, so a ray that heads no group keeps an empty table.
    /// </summary>
    static EiObject BuildRay(EiObject.EI_INDEX index)
    {
        // The enum name becomes the root object's name and, through Title, the eiName and eiDesc
        // that EiResultItem and ZukanDetailPanel show.
        string name = index.ToString();
        GameObject root = Make(name, null);
        root.AddComponent<Rigidbody>();
        root.AddComponent<HingeJoint>();

        GameObject body = Make("body", root);
        BoneAnimation bone = body.AddComponent<BoneAnimation>();
        bone.AddClip("breath", 2.0f);
        bone.AddClip("rebound", 0.5f);
        GameObject boneRoot = Make("Root", body);
        GameObject boneBone = Make("Bone", boneRoot);
        SphereCollider col = boneBone.AddComponent<SphereCollider>();
        col.radius = 50;
        // A trigger collider, so overlaps raise trigger events instead of physics pushing the rays
        // apart.
        col.isTrigger = true;
        Make("mouth", boneRoot);
        Make("ageing", boneRoot);

        EiObject ei = root.AddComponent<EiObject>();
        ei.eiObject = body;
        ei.index = index;
        ei.eiName = Title(name);
        ei.eiDesc = Title(name) + ", a ray dried on the line.";
        ei.eiChangeInfo = new EiChangeInfomation[0];
        ei.mouseOpenName = "mouth_open";
        ei.mouseCloseName = "mouth_close";
        ei.mouseAngryName = "mouth_angry";
        return ei;
    }

    // ---------------------------------------------------------------- world prefabs

    static void BuildWorld()
    {
        Peg = Make("peg", null);
        // Kinematic, so gravity and physics forces do not move the peg; only its transform and
        // scripts do.
        Peg.AddComponent<Rigidbody>().isKinematic = true;
        Peg.AddComponent<PegObject>();
        Make("childPeg", Peg);

        Fly = Make("fly", null);
        Fly.tag = "enemy_object";
        BoneAnimation flyBone = Fly.AddComponent<BoneAnimation>();
        flyBone.AddClip("fly", 0.5f);
        SphereCollider flyCol = Fly.AddComponent<SphereCollider>();
        flyCol.radius = 60;
        flyCol.isTrigger = true;
        Fly.AddComponent<FlyObject>();

        // Effects[i] holds the i-th name in value order. SetEffects' Effects[(int)type] lookups
        // match this while the EFFECT_TYPE values run 0, 1, 2 without gaps. Each effect is an
        // empty object named like "effect_water".
        string[] effectNames = System.Enum.GetNames(typeof(EffectManager.EFFECT_TYPE));
        Effects = new GameObject[effectNames.Length];
        for (int i = 0; i < effectNames.Length; i++)
        {
            Effects[i] = Make("effect_" + effectNames[i].ToLowerInvariant(), null);
        }

        string[] weather = { "bg_fine", "bg_cloud", "bg_rain", "bg_thunder" };
        Backgrounds = new GameObject[weather.Length];
        for (int i = 0; i < weather.Length; i++)
        {
            // Each background is an empty object named after its weather.
            Backgrounds[i] = Make(weather[i], null);
        }
    }

    /// <summary>Fills every effect field of the scene's EffectManager.</summary>
    public static void SetEffects(EffectManager m)
    {
        // Reads Effects, which stays null until Register has run, so this must be called after
        // Register; twenty fields are set, one for each named effect type.
        m.waterEffect = Effects[(int)EffectManager.EFFECT_TYPE.WATER];
        m.smokeEffect = Effects[(int)EffectManager.EFFECT_TYPE.SMOKE];
        m.powderEffect = Effects[(int)EffectManager.EFFECT_TYPE.POWDER];
        m.bloodEffect = Effects[(int)EffectManager.EFFECT_TYPE.BLOOD];
        m.colorPaintEffect = Effects[(int)EffectManager.EFFECT_TYPE.COLOR_PAINT];
        m.horrorEffect = Effects[(int)EffectManager.EFFECT_TYPE.HORROR];
        m.animalEffect = Effects[(int)EffectManager.EFFECT_TYPE.ANIMAL];
        m.dirtEffect = Effects[(int)EffectManager.EFFECT_TYPE.DIRT_GAS];
        m.whiteGasEffect = Effects[(int)EffectManager.EFFECT_TYPE.WHITE_GAS];
        m.thunderEffect = Effects[(int)EffectManager.EFFECT_TYPE.THUNDER];
        m.newWaterEffect = Effects[(int)EffectManager.EFFECT_TYPE.NEW_WATER];
        m.smokeWhiteEffect = Effects[(int)EffectManager.EFFECT_TYPE.SMOKE_WHITE];
        m.frameEffect = Effects[(int)EffectManager.EFFECT_TYPE.FRAME];
        m.machineEffect = Effects[(int)EffectManager.EFFECT_TYPE.MACHINE_EFFECT];
        m.dokushinEffect = Effects[(int)EffectManager.EFFECT_TYPE.DOKUSHIN];
        m.creamEffect = Effects[(int)EffectManager.EFFECT_TYPE.CREAM];
        m.eteruEffect = Effects[(int)EffectManager.EFFECT_TYPE.ETERU];
        m.recipeEffect = Effects[(int)EffectManager.EFFECT_TYPE.RECIPE];
        m.itoEffect = Effects[(int)EffectManager.EFFECT_TYPE.ITO];
        m.ohukuroEffect = Effects[(int)EffectManager.EFFECT_TYPE.OHUKURO];
    }

    // ---------------------------------------------------------------- popups

    static GameObject BuildPopupMessagePanel()
    {
        GameObject root = PanelRoot("PopupMessagePanel");
        PopupMessagePanel p = root.AddComponent<PopupMessagePanel>();
        p.buyFailMessage = "The purchase failed.";
        p.buySuccessMessage = "Thank you for your purchase.";
        p.buyCancleMessage = "The purchase was cancelled.";
        p.timeoutMessage = "No answer from the store. Please try again later.";
        p.systemTitle = "Notice";
        p.uploadSuccessMessage = "Shared.";
        p.uploadFailMessage = "Sharing failed.";
        p.coinBuyText = new PopupMessageText();
        p.coinBuyText.title = "Not enough coins";
        p.coinBuyText.desc = "Buy coins?";
        p.ticketBuyText = new PopupMessageText();
        p.ticketBuyText.title = "No tickets";
        p.ticketBuyText.desc = "Buy tickets?";
        p._titleLabel = Label("title", root, "", 0, 150);
        p._messageLabel = Label("message", root, "", 0, 50);
        // The message and autoMessage labels share the spot (0, 50) and, like the title, start
        // empty.
        p._autoMessageLabel = Label("autoMessage", root, "", 0, 50);
        // Each button closes the popup first (the close is deferred to the frame's end), then
        // answers the callback, which may open the next panel.
        p.okButton = PopupButton("ok", root, p, true, 0);
        p.yesButton = PopupButton("yes", root, p, true, -150);
        p.noButton = PopupButton("no", root, p, false, 150);
        return root;
    }

    static GameObject PopupButton(string name, GameObject root, PopupMessagePanel panel, bool ok, float x)
    {
        // Each button is labelled with its upper-cased name (OK, YES, NO) on the row at y -120. OK
        // sits in the centre and YES and NO at x -150 and 150; ok and yes pass true, no passes
        // false.
        GameObject go = Button(name, root, name.ToUpperInvariant(), x, -120);
        go.AddComponent<CloseDestroyButton>().parent = root;
        PopupButton b = go.AddComponent<PopupButton>();
        b.parentPanel = panel;
        b.bOkbutton = ok;
        return go;
    }

    static GameObject BuildWaitPanel()
    {
        GameObject root = PanelRoot("WaitPanel");
        // PurchaseListener closes this panel through CloseWaitPanel after both a purchase success
        // and a failure.
        WaitPanel w = root.AddComponent<WaitPanel>();
        w._label = Label("waitLabel", root, "Wait..");
        w.maxWaitTime = 15;
        return root;
    }

    static GameObject BuildSimplePanel(string name, string labelName, string text, string closeName)
    {
        // Only a label and a close button; CameraDescPanel and GetEiPanel differ only in their
        // names and text.
        GameObject root = PanelRoot(name);
        Label(labelName, root, text);
        CloseButton(closeName, root);
        return root;
    }

    static GameObject BuildYamiAnimationPanel()
    {
        GameObject root = PanelRoot("YamiTicketAnimationPanel");
        YamiTicketAnimationPanel p = root.AddComponent<YamiTicketAnimationPanel>();
        p.uiTexture = Tex("ticketTexture", root);
        // Six blank frames named ticket_anim_0 to ticket_anim_5. labelSet groups the title and
        // count labels 100 below the centre and starts hidden.
        p.spriteList = new Texture[6];
        for (int i = 0; i < p.spriteList.Length; i++)
        {
            p.spriteList[i] = Blank("ticket_anim_" + i);
        }
        p.buyText = "Thank you!";
        p.textFormat = "{0} tickets";
        p.dailyTitle = "Daily bonus";
        p.dailyDesc = "1 ticket";
        p.updateBonusTitle = "Update bonus";
        p.updateBonusDesc = "39 tickets";
        p.animaitonChangeTime = 0.7f;
        p.labelSet = Make("labelSet", root, 0, -100);
        p.titleLabel = Label("ticketTitle", p.labelSet, "", 0, 60);
        p.countLabel = Label("ticketCount", p.labelSet, "");
        p.labelSet.SetActive(false);
        GameObject close = Button("animClose", root, "Close", 0, -400);
        // This close button gets a YamiAnimationCloseButton pointed at the panel script, not a
        // CloseDestroyButton.
        close.AddComponent<YamiAnimationCloseButton>().parentPanel = p;
        return root;
    }

    static GameObject BuildCoinPanel()
    {
        GameObject root = PanelRoot("CoinPanel");
        Label("coinTitle", root, "Coins", 0, 300);
        CoinPacks("coinPack", root);
        CloseButton("coinClose", root);
        return root;
    }

    static void CoinPacks(string prefix, GameObject parent)
    {
        for (int i = 0; i < CoinProductIds.Length; i++)
        {
            // The packs stack downward 120 apart, at y 150, 30 and -90, labelled "1000 coins",
            // "5000 coins" and "12000 coins".
            GameObject pack = Button(prefix + i, parent, string.Format("{0} coins", CoinAmounts[i]), 0, 150 - 120 * i);
            pack.AddComponent<BuyInAppPurchaseButton>().productId = CoinProductIds[i];
        }
    }

    static GameObject BuildYamiTicketPanel()
    {
        GameObject root = PanelRoot("YamiTicketPanel");
        Label("ticketShopTitle", root, "Ticket shop", 0, 400);

        GameObject scroll = Make("ticketScroll", root, 0, 200);
        UIDraggablePanel drag = scroll.AddComponent<UIDraggablePanel>();
        // Scale (1, 0, 0) lets this carousel drag only sideways; the result and mission lists use
        // (0, 1, 0) so they drag only vertically.
        drag.scale = new Vector3(1, 0, 0);
        GameObject gridGo = Make("ticketGrid", scroll);
        UIGrid grid = gridGo.AddComponent<UIGrid>();
        grid.cellWidth = 400;
        grid.cellHeight = 200;
        UICenterOnChild center = gridGo.AddComponent<UICenterOnChild>();
        string[] texts = { "3 tickets", "10 tickets", "18 tickets" };
        for (int i = 0; i < texts.Length; i++)
        {
            // Page i lies cellWidth * i to the right, at x 0, 400 and 800, and its TICKET_INDEX is
            // i cast, so page 1 is the ten-ticket item.
            GameObject item = Make("page " + i, gridGo, grid.cellWidth * i, 0);
            TicketItem t = item.AddComponent<TicketItem>();
            t.ticketIndex = (TicketItem.TICKET_INDEX)i;
            t.name = texts[i];
            t.desc = texts[i] + " for the dark mode";
            t.coinCost = 0;
            t.levelLock = 0;
            Label("ticketLabel", item, texts[i]);
            // The lock label starts empty and hidden, since levelLock is 0 for every page.
            Label("lockLabel", item, "", 0, -60).gameObject.SetActive(false);
        }
        PageButton("ticketLeft", root, drag, grid, PageMoveButtonForDragPanel.DIRECTION.LEFT, -450, 200);
        PageButton("ticketRight", root, drag, grid, PageMoveButtonForDragPanel.DIRECTION.RIGHT, 450, 200);

        GameObject buy = Button("buyTicket", root, "Buy", 0, 50);
        BuyTicketItem b = buy.AddComponent<BuyTicketItem>();
        // BuyTicketItem is handed the grid's UICenterOnChild, whose centeredObject names the page
        // in the middle, as BoatStartButton uses it for the boat carousel.
        b.centerGrid = center;
        b.parentPanel = root;

        // The coin packs are built a second time under "coinPacks", 200 below the centre, so coins
        // can be bought without leaving the ticket shop.
        CoinPacks("ticketCoin", Make("coinPacks", root, 0, -200));
        CloseButton("ticketClose", root).transform.localPosition = new Vector3(0, -600, 0);
        return root;
    }

    /// <summary>A fresh copy of the port's grade table: grade g needs requirePoint * 10 mission points.</summary>
    public static OrenoMinatoGradeInfomation[] MinatoGrades()
    {
        // The requirements rise by 3, then 3, then one more at each step (4, 5, up to 10),
        // reaching 55 for the tenth grade. Entry i's text names grade i + 1, so table[0] reads
        // "Your port grew: grade 1!".
        int[] require = { 0, 3, 6, 10, 15, 21, 28, 36, 45, 55 };
        OrenoMinatoGradeInfomation[] table = new OrenoMinatoGradeInfomation[require.Length];
        for (int i = 0; i < require.Length; i++)
        {
            table[i] = new OrenoMinatoGradeInfomation();
            table[i].requirePoint = require[i];
            table[i].text = string.Format("Your port grew: grade {0}!", i + 1);
        }
        return table;
    }

    static GameObject BuildOrenoMinatoPanel()
    {
        GameObject root = PanelRoot("OrenoMinatoPanel");
        OrenoMinatoPanel p = root.AddComponent<OrenoMinatoPanel>();
        p.bTitle = false;
        p.titleFormat = "Port grade up";
        p.minatoGradeTable = MinatoGrades();
        // One OrenoMinatoObject per grade, each holding a single sprite part named "grade" + i.
        p.objectList = new OrenoMinatoObject[p.minatoGradeTable.Length];
        GameObject port = Make("port", root);
        for (int i = 0; i < p.objectList.Length; i++)
        {
            // Alternating sides so the new-grade arrow shows left and right.
            GameObject part = Make("grade" + i, port, (i % 2 == 0 ? -300 : 300), 500 - 100 * i);
            part.AddComponent<UISprite>().spriteName = "minato_" + i;
            p.objectList[i] = new OrenoMinatoObject();
            p.objectList[i].minatoObjectList = new GameObject[] { part };
        }
        p.pointBar = Make("pointBar", root, 0, -300);
        Label("pointTitle", p.pointBar, "Points to next grade", 0, 40);
        // The next-grade label starts at "0" inside pointBar, 300 below the centre.
        p.nextRequirePointLabel = Label("nextPoint", p.pointBar, "0");
        p.leftNewArrow = Make("leftNewArrow", root);
        p.leftNewArrow.AddComponent<UISprite>().spriteName = "arrow_new";
        // Both new-grade arrows start hidden and share the sprite name "arrow_new".
        p.leftNewArrow.SetActive(false);
        p.rightNewArrow = Make("rightNewArrow", root);
        p.rightNewArrow.AddComponent<UISprite>().spriteName = "arrow_new";
        p.rightNewArrow.SetActive(false);
        CloseButton("minatoClose", root).transform.localPosition = new Vector3(0, -500, 0);
        return root;
    }

    static GameObject BuildStartDryPanel()
    {
        GameObject root = PanelRoot("StartDryPanel");
        StartDryPanel p = root.AddComponent<StartDryPanel>();
        Label("dryTitle", root, "Items for this drying", 0, 300);
        // A stage has at most eight shown items (stage 3 and 4 after the skipped ones).
        p.itemEquipList = new GameObject[8];
        for (int i = 0; i < p.itemEquipList.Length; i++)
        {
            // Two rows of four: slot i sits at x -300 + 200 × (i % 4) and y 150 - 200 × (i / 4),
            // so slot 5 lands at (-100, -50). Every slot starts hidden.
            GameObject slot = Make("dryItem" + i, root, -300 + 200 * (i % 4), 150 - 200 * (i / 4));
            StartDryPanelItem item = slot.AddComponent<StartDryPanelItem>();
            item.uiTexture = Tex("itemTexture", slot);
            item.countLabel = Label("itemCount", slot, "0", 0, -70);
            slot.SetActive(false);
            p.itemEquipList[i] = slot;
        }
        GameObject start = Button("dryStart", root, "Start", 0, -250);
        // DryStartButton starts the drying, hides the lobby and closes this root.
        start.AddComponent<DryStartButton>().parentPanel = root;
        GameObject cancel = CloseButton("dryCancel", root);
        // dryCancel is a plain close button moved down to y -380, below Start at -250.
        cancel.transform.localPosition = new Vector3(0, -380, 0);
        return root;
    }

    static GameObject BuildResultPanel()
    {
        GameObject root = PanelRoot("ResultPanel");
        ResultPanel p = root.AddComponent<ResultPanel>();
        p.showPosition = new Vector3(0, 0, -150);
        Label("resultTitle", root, "Result", 0, 600);
        GameObject scroll = Make("resultScroll", root, 0, 300);
        p.dragPanel = scroll.AddComponent<UIDraggablePanel>();
        p.dragPanel.scale = new Vector3(0, 1, 0);
        GameObject gridGo = Make("resultGrid", scroll);
        p.uiGrid = gridGo.AddComponent<UIGrid>();
        // A vertical grid inside a vertical-only drag panel, so result rows stack 120 apart
        // downward.
        p.uiGrid.arrangement = UIGrid.Arrangement.Vertical;
        p.uiGrid.cellWidth = 600;
        p.uiGrid.cellHeight = 120;
        p.adLabel = Label("adLabel", root, "", 0, -350);
        p.adLabelList = new string[] { "Try the dark mode with tickets!", "Collect every ray in the book!" };
        p.backButton = Button("resultBack", root, "Back", 0, -500);
        p.backButton.AddComponent<ResultBackButton>().parentPanel = root;
        // The back button starts hidden, so the result panel cannot be left until the button is
        // shown.
        p.backButton.SetActive(false);

        // The four row prefabs are built with no parent, as separate objects rather than children
        // of root.
        p.eiItemPrefab = BuildEiResultRow();
        p.expItemPrefab = ScoreRow("expRow", "EXP");
        p.coinItemPrefab = ScoreRow("coinRow", "COIN");
        p.blankItemPrefab = Make("blankRow", null);
        return root;
    }

    static GameObject ScoreRow(string name, string title)
    {
        GameObject row = Make(name, null);
        Label("rowTitle", row, title, -150, 0);
        // The title sits on the left at x -150 and the score label at 150, starting at "0";
        // ResultScoreItem gets the score label.
        row.AddComponent<ResultScoreItem>()._label = Label("score", row, "0", 150, 0);
        return row;
    }

    static GameObject BuildZukanPage()
    {
        GameObject page = Make("page", null);
        ZukanPageObject z = page.AddComponent<ZukanPageObject>();
        z.childItemList = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // A 2 × 2 page: slot0 at (-150, 150), slot1 at (150, 150), slot2 at (-150, -150) and
            // slot3 at (150, -150). Each slot takes taps through UIButton and UIButtonSound, and
            // its NEW mark starts hidden.
            GameObject slot = Make("slot" + i, page, -150 + 300 * (i % 2), 150 - 300 * (i / 2));
            slot.AddComponent<UIButton>();
            slot.AddComponent<UIButtonSound>();
            CollectItemUI item = slot.AddComponent<CollectItemUI>();
            item._texture = Tex("eiTexture", slot);
            item.questionMark = Label("question", slot, "?").gameObject;
            item.newIcon = Label("new", slot, "NEW", 80, 80).gameObject;
            item.newIcon.SetActive(false);
            z.childItemList[i] = slot;
        }
        return page;
    }

    static GameObject BuildCollectPanel()
    {
        GameObject root = PanelRoot("CollectPanel");
        CollectPanel p = root.AddComponent<CollectPanel>();
        p.itemPrefab = ZukanPage;
        // Both screen variants get the same page, so whichever one CollectPanel picks builds the
        // same four-slot page.
        p.itemPrefab_iphone5 = ZukanPage;
        Label("collectTitle", root, "Collection", 0, 700);

        p.menuSelectPanel = Make("menu", root);
        string[] types = System.Enum.GetNames(typeof(DataManager.COLLECT_TYPE));
        for (int i = 0; i < types.Length; i++)
        {
            // Two columns 500 apart and rows 110 apart: button i sits at x -250 or 250 and y 550 -
            // 110 × (i / 2) and is named after COLLECT_TYPE name i. Its _index is i cast back,
            // which holds while the values run 0, 1, 2 in name order.
            GameObject b = Make(types[i], p.menuSelectPanel, -250 + 500 * (i % 2), 550 - 110 * (i / 2));
            b.AddComponent<UIButton>();
            b.AddComponent<UIButtonSound>();
            Label("typeName", b, Title(types[i]), -60, 0);
            Label("count", b, "0/0", 120, 0);
            ZukanMenuButton m = b.AddComponent<ZukanMenuButton>();
            m.parentPanel = p;
            m._index = (DataManager.COLLECT_TYPE)i;
            m.newIcon = Label("new", b, "NEW", 200, 30).gameObject;
        }

        p.eiCollectPanel = Make("book", root, 0, 100);
        UIDraggablePanel drag = p.eiCollectPanel.AddComponent<UIDraggablePanel>();
        drag.scale = new Vector3(1, 0, 0);
        GameObject gridGo = Make("bookGrid", p.eiCollectPanel);
        p._uiGrid = gridGo.AddComponent<UIGrid>();
        p._uiGrid.cellWidth = 700;
        p._uiGrid.cellHeight = 700;
        gridGo.AddComponent<UICenterOnChild>();
        // The book and both page arrows start hidden, so the type menu is what shows first.
        p.eiCollectPanel.SetActive(false);

        p.leftButton = PageButton("zukanLeft", root, drag, p._uiGrid, PageMoveButtonForDragPanel.DIRECTION.LEFT, -450, 100);
        p.leftButton.SetActive(false);
        p.rightButton = PageButton("zukanRight", root, drag, p._uiGrid, PageMoveButtonForDragPanel.DIRECTION.RIGHT, 450, 100);
        p.rightButton.SetActive(false);

        GameObject back = Button("zukanBack", root, "Back", 0, -700);
        UIButtonMessage msg = back.AddComponent<UIButtonMessage>();
        // UIButtonMessage sends OnBackButtonClick to root on a click, where CollectPanel receives
        // it.
        msg.target = root;
        msg.functionName = "OnBackButtonClick";

        p.detailPanel = BuildZukanDetail(root);
        // The detail starts hidden; ZukanDetailPanel.ShowPanel activates it only when the chosen
        // index matches a collected ray.
        p.detailPanel.gameObject.SetActive(false);
        return root;
    }

    static GameObject BuildScreenShotPanel()
    {
        // The root is named "ScreenShotPanel" but is registered at
        // "Panel/ScreenShotPanel_default", so its clone is "ScreenShotPanel(Clone)".
        GameObject root = PanelRoot("ScreenShotPanel");
        ScreenShotPanel p = root.AddComponent<ScreenShotPanel>();
        p.uiTexture = Tex("shot", root, 0, 200);
        // shotClose and next sit side by side at x -200 and 200, both at y -400.
        CloseButton("shotClose", root).transform.localPosition = new Vector3(-200, -400, 0);

        GameObject share = Make("share", root, 0, 0);
        p.uploadPanel = share;
        SocialUploadPanel sp = BuildSocialUploadPanel(share, root);
        // The share panel starts hidden; the Next button holds both it and the screenshot texture.
        share.SetActive(false);

        GameObject next = Button("next", root, "Next", 200, -400);
        ScreenShotNextButton n = next.AddComponent<ScreenShotNextButton>();
        n.socialPanel = sp;
        n.uiTexture = p.uiTexture;
        return root;
    }
    static SocialUploadPanel BuildSocialUploadPanel(GameObject share, GameObject root)
    {
        SocialUploadPanel sp = share.AddComponent<SocialUploadPanel>();
        Label("shareTitle", share, "Share", 0, 500);
        sp.uiTexture = Tex("shareTexture", share, 0, 250);

        // Facebook and Album start checked and Twitter does not, so of the two boxes that take
        // turns only one starts on; the three sit at x -300, 0 and 300.
        UICheckbox facebook = Checkbox("facebook", share, "Facebook", true, -300);
        UICheckbox twitter = Checkbox("twitter", share, "Twitter", false, 0);
        UICheckbox album = Checkbox("album", share, "Album", true, 300);
        // Facebook and Twitter take turns: checking one unchecks the other.
        facebook.gameObject.AddComponent<AutoTwoCheckBox>().targetBox = twitter;
        twitter.gameObject.AddComponent<AutoTwoCheckBox>().targetBox = facebook;

        GameObject comment = Make("comment", share, 0, -100);
        UIInput input = comment.AddComponent<UIInput>();
        // The comment box's label starts with "Drying rays!", and the upload button reads the same
        // UIInput.
        input.label = Label("commentLabel", comment, "Drying rays!");
        comment.AddComponent<SocialInputBox>().input = input;

        GameObject upload = Button("upload", share, "Upload", 0, -250);
        SocialUploadButton b = upload.AddComponent<SocialUploadButton>();
        // The upload button gets the three boxes, the input and the share texture, and takes the
        // whole screenshot root as parentPanel.
        b.parentPanel = root;
        b.facebookCheck = facebook;
        b.twitterCheck = twitter;
        b.albumCheck = album;
        b.input = input;
        b.uiTexture = sp.uiTexture;

        // Parented to share but closing root: the button sits inside the share panel yet removes
        // the whole screenshot popup.
        CloseButton("shareClose", root, share).transform.localPosition = new Vector3(0, -500, 0);
        return sp;
    }

    static UICheckbox Checkbox(string name, GameObject parent, string text, bool on, float x)
    {
        GameObject go = Make(name, parent, x, 50);
        // The text child is named "Label", and every checkbox sits at y 50 whatever x it is given.
        Label("Label", go, text);
        UICheckbox box = go.AddComponent<UICheckbox>();
        box.isChecked = on;
        return box;
    }

    static ZukanDetailPanel BuildZukanDetail(GameObject root)
    {
        GameObject go = Make("detail", root, 0, 0);
        // The detail has its own UIPanel and sits at the centre of root. The number is on top at
        // 450, the texture at 250, and the name and description at 50 and -50.
        go.AddComponent<UIPanel>();
        ZukanDetailPanel d = go.AddComponent<ZukanDetailPanel>();
        d.eiTexture = Tex("detailTexture", go, 0, 250);
        d.numberLabel = Label("detailNumber", go, "", 0, 450);
        d.nameLabel = Label("detailName", go, "", 0, 50);
        d.descLabel = Label("detailDesc", go, "", 0, -50);
        // No close of its own: zukanBack hides it (CollectPanel.OnBackButtonClick), another slot replaces it.
        return d;
    }

    static GameObject BuildEiResultRow()
    {
        GameObject row = Make("eiRow", null);
        row.AddComponent<UIPanel>();
        // The fields match EiResultItem.SetItem. The count label starts at "x0", which is what its
        // "x{0}" format gives for 0, and the NEW mark starts hidden.
        EiResultItem item = row.AddComponent<EiResultItem>();
        item.eiTexture = Tex("eiTexture", row, -220, 0);
        item.nameLabel = Label("eiName", row, "", 0, 0);
        item.countLabel = Label("eiCount", row, "x0", 200, 0);
        item.newIcon = Label("new", row, "NEW", -220, 40).gameObject;
        item.newIcon.SetActive(false);
        return row;
    }

    static GameObject BuildFlowText()
    {
        GameObject go = Make("flowText", null);
        // UILabel goes on before FlowText, so the label is already present when FlowText's Awake
        // looks it up.
        go.AddComponent<UILabel>();
        go.AddComponent<FlowText>();
        return go;
    }

    static GameObject BuildHelpPanel()
    {
        GameObject root = PanelRoot("HelpPanel");
        HelpPanel p = root.AddComponent<HelpPanel>();
        GameObject scroll = Make("helpScroll", root, 0, 100);
        p.dragPanel = scroll.AddComponent<UIDraggablePanel>();
        p.dragPanel.scale = new Vector3(1, 0, 0);
        GameObject gridGo = Make("helpGrid", scroll);
        p.uiGrid = gridGo.AddComponent<UIGrid>();
        p.uiGrid.cellWidth = 800;
        p.uiGrid.cellHeight = 1000;
        // HelpPanel.FirstShowPanel calls Recenter on the grid's UICenterOnChild, so the grid must
        // carry one.
        gridGo.AddComponent<UICenterOnChild>();
        string[] pages = {
            "Help 1/4: Pick a boat in the lobby and start drying.",
            "Help 2/4: Rays age on the line and change into dried forms.",
            "Help 3/4: Pull a changed ray down, or tap the pipe, to collect it.",
            "Help 4/4: Swat flies with three taps before they spoil your rays.",
        };
        for (int i = 0; i < pages.Length; i++)
        {
            // Four pages 800 apart, at x 0, 800, 1600 and 2400, each named "page i" with one text
            // label.
            GameObject page = Make("page " + i, gridGo, p.uiGrid.cellWidth * i, 0);
            Label("helpText", page, pages[i]);
        }
        // The arrows drive the same drag panel and grid that hold the pages.
        PageButton("helpPrev", root, p.dragPanel, p.uiGrid, PageMoveButtonForDragPanel.DIRECTION.LEFT, -450, 100);
        PageButton("helpNext", root, p.dragPanel, p.uiGrid, PageMoveButtonForDragPanel.DIRECTION.RIGHT, 450, 100);
        CloseButton("helpClose", root).transform.localPosition = new Vector3(0, -600, 0);
        return root;
    }

    static GameObject BuildLevelUpPanel()
    {
        GameObject root = PanelRoot("LevelUpPanel");
        LevelupPanel p = root.AddComponent<LevelupPanel>();
        Label("levelTitle", root, "Level up!", 0, 100);
        // The label starts at "1"; LevelupPanel.PopupPanel writes level + 1, so level 0 also shows
        // "1".
        p.levelLabel = Label("level", root, "1");
        CloseButton("levelClose", root);
        return root;
    }

    static GameObject BuildMissionPanel()
    {
        GameObject root = PanelRoot("MissionPanel");
        MissionPanel p = root.AddComponent<MissionPanel>();
        Label("missionTitle", root, "Missions", 0, 700);
        // pointLabel starts at "0"; MissionPanel.OnEnable writes the mission points into it with
        // thousands separators.
        p.pointLabel = Label("missionPoint", root, "0", 0, 620);
        GameObject scroll = Make("missionScroll", root, 0, 0);
        // Vertical-only dragging for the long list of rows.
        scroll.AddComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
        GameObject gridGo = Make("missionGrid", scroll);
        UIGrid grid = gridGo.AddComponent<UIGrid>();
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.cellWidth = 800;
        grid.cellHeight = 100;
        // One row per mission (MissionManager has 100); row i is mission i.
        p.missionItemList = new GameObject[100];
        for (int i = 0; i < p.missionItemList.Length; i++)
        {
            // D2 pads the number to two digits (mission00, mission07, mission99); row i sits
            // cellHeight × i below the first, so row 99 is at y -9900.
            GameObject row = Make(string.Format("mission{0:D2}", i), gridGo, 0, -grid.cellHeight * i);
            // Only the marks are labels, so a shown list names the cleared missions alone.
            Label("clear", row, string.Format("Mission {0}: clear", i + 1), 0, 0).gameObject.SetActive(false);
            // MissionPanel.OnEnable finds both marks by the names "clear" and "new", so renaming
            // either would make FindChild return null for that row.
            Label("new", row, "NEW", 330, 0).gameObject.SetActive(false);
            p.missionItemList[i] = row;
        }
        // The close button is moved to y -750, below the scrolling list.
        CloseButton("missionClose", root).transform.localPosition = new Vector3(0, -750, 0);
        return root;
    }
}
