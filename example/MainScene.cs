// The game's scene, built in code as the engine's scene file would hold it: every object that the
// scripts reach, their serialized fields, the prefab templates, and the controls wired to their handlers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// An instance holds the references that callers of Build use afterward, such as the managers, the
/// camera and the canvas, while its static helpers create objects. Each Build* method assigns
/// fields on components that earlier steps created, so the order of calls inside BuildAll matters.
/// </summary>
public class MainScene
{
    /// <summary>
    /// Arrays sized TrunkSkins - 1 hold 20 entries, named from 1, so leavePrefabs[0] is "Leaves1"
    /// and leavePrefabs[19] is "Leaves20". The trunk skin list and decoPrefabs use all 21 slots,
    /// indexed 0 to 20.
    /// </summary>
    public const int TrunkSkins = 21;
    /// <summary>
    /// bud.buds holds BudSkins - 1 = 15 models, named BudModel1 to BudModel15. The bud skin list in
    /// the shop has all 16 entries.
    /// </summary>
    public const int BudSkins = 16;

    // The collectibles, in prefab order: LanguageManager's ids with their type, rarity, levels and
    // skin terms (0 = any). Each rarity has one open to every level and skin.
    static readonly (int id, CollectibleType type, CollectibleRarity rarity, int minLv, int maxLv, int trunk, int bud)[] Collectibles =
    {
        (100, CollectibleType.CAM_HORIZONTAL, CollectibleRarity.NORMAL, 0, 10000, 0, 0),
        (101, CollectibleType.CAM_HORIZONTAL, CollectibleRarity.NORMAL, 50, 10000, 0, 0),
        (102, CollectibleType.CAM_HORIZONTAL, CollectibleRarity.RARE, 100, 10000, 0, 0),
        (201, CollectibleType.TRUNK_FLY, CollectibleRarity.NORMAL, 0, 10000, 2, 0),
        (202, CollectibleType.TRUNK_FLY, CollectibleRarity.NORMAL, 0, 50, 0, 0),
        (203, CollectibleType.TRUNK_FLY, CollectibleRarity.RARE, 0, 10000, 3, 0),
        (204, CollectibleType.TRUNK_FLY, CollectibleRarity.RARE, 0, 10000, 4, 0),
        (205, CollectibleType.TRUNK_FLY, CollectibleRarity.LEGEND, 0, 10000, 0, 3),
        (301, CollectibleType.BRANCH_FLY, CollectibleRarity.NORMAL, 0, 10000, 0, 0),
        (302, CollectibleType.BRANCH_FLY, CollectibleRarity.RARE, 0, 10000, 0, 0),
        (303, CollectibleType.BRANCH_FLY, CollectibleRarity.RARE, 50, 10000, 0, 0),
        (401, CollectibleType.TRUNK_VERTICAL, CollectibleRarity.RARE, 25, 10000, 5, 0),
        (601, CollectibleType.CAM_HORIZONTAL, CollectibleRarity.LEGEND, 100, 10000, 0, 0),
        (602, CollectibleType.CAM_HORIZONTAL, CollectibleRarity.LEGEND, 200, 10000, 0, 0),
        (603, CollectibleType.CAM_HORIZONTAL, CollectibleRarity.LEGEND, 0, 10000, 0, 0),
    };

    /// <summary>
    /// These are assigned across BuildWorld, BuildManagers and BuildAll. Button handlers are
    /// lambdas that read these fields when clicked, not when built, so a field assigned later in
    /// the build (notice, for example) is already set by the first tap.
    /// </summary>
    public GameManager gm;
    public UIManager ui;
    public SkinManager skinm;
    public Bud bud;
    public BranchGrow branchGrow;
    public EnergyManager em;
    public CollectibleManager cllcm;
    public LanguageManager lm;
    public Notice notice;
    public AudioManager audio;
    public GPGSManager gpgs;
    public VideoScript video;
    public OfferwallScript offerwall;
    public Purchaser purchaser;
    public Chaser chaser;
    public Camera cam;
    public GameObject camTarget, canvas;

    /// <summary>
    /// P is the transform of the inactive "Prefabs" root. Every template is parented under it, so
    /// none is active in the hierarchy. trunkRoot is shared by BuildWorld, BuildManagers (which
    /// finds "TrunkBack" under it) and WireGameManager.
    /// </summary>
    Transform P, trunkRoot;
    BgParticleManager bgPm;
    EndingTrunkSizer trunkSizer;

    // Wakes the scene: Awake and OnEnable run at EndScene; Start runs in the first frame.
    public static MainScene Build()
    {
        MainScene s = new MainScene();
        // Everything BuildAll creates and wires falls between BeginScene and EndScene, so each
        // serialized reference is already in place when the Awake and OnEnable calls are made.
        PlayerLoop.BeginScene();
        s.BuildAll();
        PlayerLoop.EndScene();
        return s;
    }

    void BuildAll()
    {
        // Deactivating this root hides every child, so templates stay out of GameObject.Find and
        // FindActive until they are instantiated.
        GameObject prefabs = Obj(null, "Prefabs");
        prefabs.SetActive(false);
        P = prefabs.transform;
        // Both templates are registered under "Prefabs/..." paths, so code that loads them by path
        // gets these objects.
        Resources.Register("Prefabs/ObjectPool", Obj(P, "ObjectPool", typeof(ObjectPool)));
        Resources.Register("Prefabs/StartBoostPanel", Obj(P, "StartBoostPanel", typeof(RectTransform), typeof(Button)));

        // Starts run in this order: the colours, the background, the bud and the branches come before
        // the GameManager, whose Start uses them.
        ColorManager clrm = Obj(null, "ColorManager").AddComponent<ColorManager>();
        // Color is a struct, so Fill below leaves these three values alone and blanks only the
        // manager's UnityEngine.Object references that are still null.
        clrm.ChristMasTrunkColor = new Color(0.8f, 0.1f, 0.1f, 1f);
        clrm.ChristMasTrunkColor2 = new Color(0.9f, 0.75f, 0.2f, 1f);
        clrm.ChristMasTrunkColor3 = new Color(0.95f, 0.95f, 0.95f, 1f);
        Fill(clrm);

        GameObject bg = Obj(null, "Background", typeof(MeshFilter), typeof(MeshRenderer));
        // The quad has four vertices, all at the origin. Only its name and vertex count are set
        // here.
        bg.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = "Quad", vertices = new Vector3[4] };
        GradientBase gb = bg.AddComponent<GradientBase>();
        // Each chained assignment gives both fields the same value: 1 second for both change
        // times, and 0.1 for both thresholds.
        gb.changeTime = gb.gameOver_changeTime = 1f;
        gb.colorThreshold = gb.summer_Threshold = 0.1f;
        gb.summer_Power = 0.5f;
        Obj(null, "EnergyRadius", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sharedMaterial = new Material { name = "EnergyRing" };

        // BuildWorld must run first, because BuildManagers reads trunkRoot and P is already set
        // for the templates both methods create.
        BuildWorld();
        BuildManagers();

        // gm is created only now, so BuildWorld and BuildManagers must not touch it. BuildCanvas
        // assigns gm.skinm, gm.CanvasRect and the panels, so it has to follow this step.
        GameObject gmGo = Obj(null, "GameManager");
        gm = gmGo.AddComponent<GameManager>();
        purchaser = gmGo.AddComponent<Purchaser>();
        gm.clrm = clrm;
        gm.gb = gb;

        BuildCanvas();
        // This runs last because it hands gm the objects from BuildWorld and BuildManagers and
        // adds more templates under P.
        WireGameManager();
    }

    // The tree's world: the camera target with the camera and the bud, the trunks, the branches and
    // the targets.
    void BuildWorld()
    {
        // The camera and the bud are both children of CamTarget, so moving the target moves them
        // together.
        camTarget = Obj(null, "CamTarget", typeof(CamFocus));
        GameObject camGo = Obj(camTarget.transform, "Main Camera", typeof(Camera), typeof(TurnOnDepthBuffer));
        camGo.tag = "MainCamera";
        // With an orthographic size of 6, the view is 12 world units tall. The camera sits 4 up
        // and 12 back from CamTarget.
        camGo.transform.localPosition = new Vector3(0f, 4f, -12f);
        cam = camGo.GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 6f;

        // The marker rides 3.5 ahead of the bud and 0.5 above it, on the targets' ring and height.
        GameObject budGo = Obj(camTarget.transform, "Bud");
        // The child names matter: WireGameManager finds "Marker" under the bud by name.
        Obj(budGo.transform, "BudCarpet");
        Obj(budGo.transform, "Leaf", typeof(Animator));
        GameObject marker = Obj(budGo.transform, "Marker", typeof(MeshRenderer), typeof(TrailRenderer), typeof(SphereCollider));
        marker.tag = "Marker";
        marker.transform.localPosition = new Vector3(0f, 0.5f, 3.5f);
        // The marker's sphere has a radius of 0.05, which makes it a small point next to the
        // 0.3-radius target colliders.
        marker.GetComponent<SphereCollider>().radius = 0.05f;
        Obj(budGo.transform, "UnderCircle", typeof(SpriteRenderer));
        bud = budGo.AddComponent<Bud>();
        bud.leafIdleFlapTimeRange = 1f;
        bud.leafDisappearEffect = Effect("LeafDisappearEffect");
        // Both arrays use the same index, so buds[i] and budsAniCons[i] belong to skin number i +
        // 1.
        bud.buds = new GameObject[BudSkins - 1];
        bud.budsAniCons = new AnimatorOverrideController[BudSkins - 1];
        for (int i = 0; i < bud.buds.Length; i++)
        {
            // Bud skin 8 (Bloom) has no animator.
            bud.buds[i] = i + 1 == (int)SkinManager.BudSkin.SKIN8_BLOOM ? Obj(P, "BudModel" + (i + 1)) : Obj(P, "BudModel" + (i + 1), typeof(Animator));
            // Each model gets its own override controller, named by skin number (BudAnim1 to
            // BudAnim15).
            bud.budsAniCons[i] = new AnimatorOverrideController { name = "BudAnim" + (i + 1) };
        }

        trunkRoot = Obj(null, "TrunkRoot").transform;
        // BuildManagers finds this object by the name "TrunkBack" and hands it to
        // CollectibleManager.
        Obj(trunkRoot, "TrunkBack");
        chaser = Obj(trunkRoot, "Chaser", typeof(Animator)).AddComponent<Chaser>();
        // The chaser starts 3 units below the trunk root.
        chaser.transform.localPosition = new Vector3(0f, -3f, 0f);
        chaser.spinSpeed = 30f;
        chaser.moveTime = 0.5f;
        chaser.orgChasingTime = 1.2f;

        GameObject bgGo = Obj(null, "BranchGrow");
        branchGrow = bgGo.AddComponent<BranchGrow>();
        branchGrow.leavePoolTr = Obj(bgGo.transform, "LeavePool").transform;
        branchGrow.recentBranchPoint = Obj(null, "RecentBranchPoint").transform;
        branchGrow.subBranchFocus = 1f;
        // Each array holds one template, under P.
        branchGrow.branchPrefab = new[] { BranchTemplate() };
        branchGrow.subBranchPrefab = new[] { SubBranchTemplate() };
        // Entry i holds the particles for skin i + 1, so the array covers skins 1 to 20.
        branchGrow.leavePrefabs = new GameObject[TrunkSkins - 1];
        for (int i = 0; i < branchGrow.leavePrefabs.Length; i++)
        {
            branchGrow.leavePrefabs[i] = Obj(P, "Leaves" + (i + 1), typeof(ParticleSystem));
        }
        // Decorations exist for the Christmas skins only; the array matches the trunk skins.
        branchGrow.decoPrefabs = new GameObject[TrunkSkins];
        foreach (int i in new[] { 13, 16, 17 })
        {
            GameObject bauble = Obj(P, "Bauble" + i, typeof(Animator), typeof(Bauble));
            // The bauble's anim field points to the Animator on its own object.
            bauble.GetComponent<Bauble>().anim = bauble.GetComponent<Animator>();
            branchGrow.decoPrefabs[i] = bauble;
        }

        em = Obj(null, "EnergyManager").AddComponent<EnergyManager>();
        em.hitEffect = Effect("HitEffect");
        // The single target template comes from EnergyTemplate and is parented under P.
        em.energys = new[] { EnergyTemplate() };
        em.enrgyShrinkMaxLv = 10;
        em.enrgyStartSize = 1f;
        em.enrgyMinSize = 0.5f;
    }

    // A target: its collider on the layer "Energy" for CheckHit's ray, a "Disappear" clip that hides
    // it, and a trigger just past it on its local -x side, which is where the marker goes after
    // passing it in either spin direction (EnergyManager turns the target by the spin).
    GameObject EnergyTemplate()
    {
        GameObject energy = Obj(P, "Energy", typeof(Animator), typeof(SphereCollider), typeof(Energy));
        // The layer is looked up by name, so the project needs a layer called "Energy".
        energy.layer = LayerMask.NameToLayer("Energy");
        energy.GetComponent<SphereCollider>().radius = 0.3f;
        energy.GetComponent<Energy>().energy = 1;
        // No clip plays on enable. The "Disappear" trigger plays a 0.3 s clip that deactivates the
        // object when it ends.
        energy.GetComponent<Animator>().runtimeAnimatorController = Controller("Energy", null, "Disappear", Clip(0.3f, true));
        GameObject fail = Obj(energy.transform, "FailArea", typeof(SphereCollider), typeof(EnergyFailArea));
        // The target's sphere covers local x from -0.3 to 0.3, and the fail trigger centered at
        // -0.7 with radius 0.3 covers -1.0 to -0.4. That leaves a 0.1 gap between them.
        fail.transform.localPosition = new Vector3(-0.7f, 0f, 0f);
        fail.GetComponent<SphereCollider>().radius = 0.3f;
        // As a trigger, the fail area reports overlaps without blocking the marker.
        fail.GetComponent<SphereCollider>().isTrigger = true;
        return energy;
    }

    // A branch grows along its local z, so its tip ("anchor") sits at z = 1.
    GameObject BranchTemplate()
    {
        GameObject branch = MeshObj(P, "Branch");
        // The kinematic Rigidbody lets the branch collide while its position is set only by code.
        branch.AddComponent<Rigidbody>().isKinematic = true;
        branch.AddComponent<Branch>().growSpeed = 8f;
        // Branch is not given this anchor, unlike SubBranch below. It is only placed at local z =
        // 1.
        Obj(branch.transform, "anchor").transform.localPosition = Vector3.forward;
        MeshObj(branch.transform, "lodMesh");
        return branch;
    }

    GameObject SubBranchTemplate()
    {
        GameObject sub = MeshObj(P, "SubBranch");
        GameObject anchor = Obj(sub.transform, "anchor");
        anchor.transform.localPosition = Vector3.forward;
        // SubBranch gets a reference to its anchor, which sits one unit along local z.
        sub.AddComponent<SubBranch>().anchor = anchor.transform;
        MeshObj(sub.transform, "lodMesh");
        return sub;
    }

    void BuildManagers()
    {
        bgPm = Obj(null, "BgParticleManager").AddComponent<BgParticleManager>();
        bgPm.pos = new Vector3(0f, 0f, 10f);
        // There are 20 particle templates, one per skin from BgParticle1 to BgParticle20.
        bgPm.bgParticles = new GameObject[TrunkSkins - 1];
        for (int i = 0; i < bgPm.bgParticles.Length; i++)
        {
            bgPm.bgParticles[i] = Obj(P, "BgParticle" + (i + 1), typeof(ParticleSystem));
        }
        trunkSizer = Obj(null, "EndingTrunkSizer").AddComponent<EndingTrunkSizer>();

        cllcm = Obj(null, "CollectibleManager").AddComponent<CollectibleManager>();
        cllcm.trunkBackTr = trunkRoot.Find("TrunkBack");
        // The prefab order follows Collectibles, so prefabs[i], the shop's collection button i and
        // lm.collTexts[i] all describe the same entry.
        cllcm.prefabs = new GameObject[Collectibles.Length];
        for (int i = 0; i < Collectibles.Length; i++)
        {
            cllcm.prefabs[i] = CollectibleTemplate(i);
        }

        GameObject audioGo = Obj(null, "AudioManager", typeof(AudioSource));
        audio = audioGo.AddComponent<AudioManager>();
        // These four clip arrays are set before Fill, which fills only null fields, so they are
        // kept.
        audio.xMas_jinglebell = Clips("Jinglebell", 15);
        audio.xMas_ochristmas = Clips("OChristmas", 10);
        audio.xMas_silentnight = Clips("SilentNight", 13);
        audio.hitSoundsLibrary = Clips("Hit", 6);
        Fill(audio);
        // The collectible source plays the clip set on it.
        audio.cllcAudioSource.clip = new AudioClip { name = "Collectible" };

        // 6 * 60 * 60 = 21600 seconds between gifts.
        Obj(null, "TimeManager").AddComponent<TimeManager>().giftIntervalBySeconds = 6 * 60 * 60;
        gpgs = Obj(null, "GPGSManager").AddComponent<GPGSManager>();
        // InterstitialScript, AdManager, VideoScript and OfferwallScript all sit on the one
        // AdManager object.
        GameObject adGo = Obj(null, "AdManager", typeof(InterstitialScript));
        adGo.AddComponent<AdManager>();
        video = adGo.AddComponent<VideoScript>();
        offerwall = adGo.AddComponent<OfferwallScript>();
        Obj(null, "LocalPushManager", typeof(LocalPushManager));
        // LanguageManager must exist before BuildCanvas, which fills lm.TapToRetryText, the skin
        // name lists, collTexts and NoticeGemLack.
        lm = Obj(null, "LanguageManager").AddComponent<LanguageManager>();
    }

    // A collectible template: its Collectible data and the mover of its type.
    GameObject CollectibleTemplate(int i)
    {
        var d = Collectibles[i];
        GameObject go = Obj(P, "Cllc" + d.id);
        // The switch has no default. Entry 401 is TRUNK_VERTICAL, which matches no case, so its
        // template gets only the Collectible component.
        switch (d.type)
        {
            case CollectibleType.CAM_HORIZONTAL:
                // Clouds drift by for a while; the others cross once.
                CllcHorizontalMover h = HorizontalMover(go, "Cllc" + d.id + "Sprite", 2f);
                // Of the CAM_HORIZONTAL entries, ids 601, 602 and 603 set isSingleInstance to
                // true, while 100, 101 and 102 get false.
                h.isSingleInstance = d.id >= 600;
                // Each spawn gap is built from a 2 s base and a 2 s range.
                h.lastTime = 8f;
                h.intervalBase = 2f;
                h.intervalRange = 2f;
                break;
            case CollectibleType.TRUNK_FLY:
                CllcTrunkFlyMover t = go.AddComponent<CllcTrunkFlyMover>();
                // The flyer starts at local (3, 2, -2) under its mover, and its landing point is
                // (0.3, 0, 0).
                t.prefab = Flyer(go, new Vector3(3f, 2f, -2f));
                t.landingPoint = new Vector3(0.3f, 0f, 0f);
                t.speed = 1.5f;
                t.landingTime = 3f;
                break;
            case CollectibleType.BRANCH_FLY:
                CllcBranchFlyMover b = go.AddComponent<CllcBranchFlyMover>();
                // Branch flyers start at (2, 3, -3) and move at speed 2. No landing point is set
                // for them.
                b.prefab = Flyer(go, new Vector3(2f, 3f, -3f));
                b.speed = 2f;
                b.landingTime = 3f;
                break;
        }
        // The Collectible component is added after the mover on every template, and its data is
        // copied field by field from the table row.
        Collectible c = go.AddComponent<Collectible>();
        c.characterId = d.id;
        c.cType = d.type;
        c.cRarity = d.rarity;
        c.minLv = d.minLv;
        c.maxLv = d.maxLv;
        c.trunkSkinTerms = d.trunk;
        c.budSkinTerms = d.bud;
        return go;
    }

    GameObject Flyer(GameObject mover, Vector3 start)
    {
        // The flyer is a child of the mover template, with an Animator, placed at the start
        // position given by the caller.
        GameObject f = Obj(mover.transform, "Flyer", typeof(Animator));
        f.transform.localPosition = start;
        return f;
    }

    // Spawns sprites under the camera from a point on the left; they fly right and go away.
    CllcHorizontalMover HorizontalMover(GameObject go, string sprite, float speed)
    {
        // The spawn point is a child named "SpawnPoint", at local (-8, 2, 20).
        Obj(go.transform, "SpawnPoint").transform.localPosition = new Vector3(-8f, 2f, 20f);
        CllcHorizontalMover m = go.AddComponent<CllcHorizontalMover>();
        m.spawnRange = 2f;
        // The sprite template goes under P, not under the mover. Clouds pass speed 2 and pigeons
        // pass speed 4.
        GameObject s = Obj(P, sprite, typeof(SpriteRenderer), typeof(CllcHorizontalPrefab));
        s.GetComponent<CllcHorizontalPrefab>().speed = speed;
        m.prefabs = new[] { s };
        return m;
    }

    // The screen: one canvas holding every panel, with UIManager, SkinManager and NativeShare.
    void BuildCanvas()
    {
        canvas = Obj(null, "Canvas", typeof(RectTransform));
        Transform C = canvas.transform;
        ((RectTransform)C).sizeDelta = new Vector2(Screen.width, Screen.height);
        ui = canvas.AddComponent<UIManager>();
        skinm = canvas.AddComponent<SkinManager>();
        canvas.AddComponent<NativeShare>();
        // gm already exists, because BuildAll creates it before calling BuildCanvas.
        gm.skinm = skinm;
        gm.CanvasRect = (RectTransform)C;

        gm.lvText = Txt(C, "LvText");
        Transform gemPanel = Obj(C, "GemPanel").transform;
        gm.gemText = Txt(gemPanel, "GemText");
        gm.currentGemText = Txt(gemPanel, "CurrentGemText");
        gm.currentGemText.gameObject.AddComponent<Animator>();
        gm.gemAnim = Obj(C, "GemEffect", typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();

        // The main screen.
        GameObject main = Obj(C, "MainPanel", typeof(Animator));
        gm.mainPanel = main;
        ui.mainAnim = main.GetComponent<Animator>();
        // The start button is kept on gm, unlike the other main-screen buttons.
        gm.startButton = Btn(main.transform, "StartButton", () => gm.GameStart());
        // UnityEvent calls its listeners in the order they were added, so TogglePanel runs before
        // ToggleSkinScroll. ui.skinPanel is assigned later, in BuildSkinPanel, and is read at
        // click time.
        Btn(main.transform, "SkinButton", () => ui.TogglePanel(ui.skinPanel))
            .onClick.AddListener(() => ui.ToggleSkinScroll()); // the open tab's locks and count
        Btn(main.transform, "MenuButton", () => ui.TogglePanel(ui.menuPanel));
        // The no-ad, achievement and leaderboard buttons are stored as GameObjects so UIManager
        // can show or hide them.
        ui.noAdButton = Btn(main.transform, "NoAdButton", () => purchaser.BuyNoAd()).gameObject;
        ui.andriodAchievement = Btn(main.transform, "AchievementButton", () => gpgs.ShowAchievement()).gameObject;
        ui.andriodLeaderBoardAtStart = Btn(main.transform, "LeaderboardButton", () => gpgs.ShowLeaderBoard()).gameObject;
        ui.freeSkinGO = Panel(main.transform, "FreeTrialPanel");
        ui.freeSkinTitle = Txt(ui.freeSkinGO.transform, "FreeSkinTitle");
        ui.freeSkinName = Txt(ui.freeSkinGO.transform, "FreeSkinName");
        ui.freeSkinImage = Obj(ui.freeSkinGO.transform, "FreeSkinImage").AddComponent<Image>();
        // The reward video starts first, then the free-trial panel toggles.
        Button tryFree = Btn(ui.freeSkinGO.transform, "TryFreeButton", () => video.ShowFreeTrialRewardVideo());
        tryFree.onClick.AddListener(() => ui.TogglePanel(ui.freeSkinGO)); // the offer closes once taken
        ui.freeSkinBTText = Txt(tryFree.transform, "Text");

        // Play.
        GameObject runtime = Panel(C, "RuntimePanel");
        gm.runtimePanel = runtime;
        // The panel toggles after TogglePausePanel has read its state, as that method expects.
        ui.pauseButton = Btn(runtime.transform, "BT_Pause", () => ui.TogglePausePanel(ui.pausePanel));
        // ui.pausePanel is assigned further down, and both handlers read it only when tapped.
        ui.pauseButton.onClick.AddListener(() => ui.TogglePanel(ui.pausePanel));
        gm.scoreAnim = Obj(runtime.transform, "ScoreAnim", typeof(Text), typeof(Animator)).GetComponent<Animator>();
        gm.cleanHitComboPanel = Panel(runtime.transform, "CleanHitComboPanel");
        // The combo panel's Animator is added here and kept on gm, next to the panel itself.
        gm.cleanHitComboAnim = gm.cleanHitComboPanel.AddComponent<Animator>();
        gm.cleanHitComboText = Txt(gm.cleanHitComboPanel.transform, "ComboText");
        gm.allBestComboImg = Obj(gm.cleanHitComboPanel.transform, "AllBestComboImg");
        gm.crntBestComboImg = Obj(gm.cleanHitComboPanel.transform, "CrntBestComboImg");
        gm.runtimeTextPanel = Panel(C, "RuntimeTextPanel");
        gm.runtimeTextPanel.AddComponent<Animator>();
        ui.commentText = Txt(gm.runtimeTextPanel.transform, "CommentText");
        gm.bestScorePanel = Panel(C, "BestScorePanel");
        gm.bestScoreText = Txt(gm.bestScorePanel.transform, "BestScoreText");
        gm.bestScoreIcon = Obj(gm.bestScorePanel.transform, "BestScoreIcon");
        // BlockPanel is only created hidden and stored on gm. No handler is attached to it.
        gm.blockPanel = Panel(C, "BlockPanel");

        BuildEndPanel(C);

        GameObject capture = Panel(C, "CapturePanel");
        gm.capturePanel = capture;
        // The close button passes gm.capturePanel, which is assigned just above.
        Btn(capture.transform, "CaptureCloseButton", () => ui.ToggleCapturePanel(gm.capturePanel));
        Btn(capture.transform, "FacebookShareButton", () => ui.ShareCapture_FaceBook());
        Btn(capture.transform, "TwitterShareButton", () => ui.ShareCapture_Twitter());
        Btn(capture.transform, "InstagramShareButton", () => ui.ShareCapture_Instagram());
        // The toggle starts on, and its value is set before the handler is added, so building it
        // does not call ToggleRuntimeText.
        ui.rtTextToggle = Tgl(capture.transform, "RuntimeTextToggle", true, on => ui.ToggleRuntimeText());
        ui.watermark = Panel(C, "Watermark");
        ui.confetti = Panel(C, "Confetti");

        ui.pausePanel = Panel(C, "PausePanel");
        Btn(ui.pausePanel.transform, "ResumeButton", () => ui.ResumGame());
        ui.pauseSoundToggle = Tgl(ui.pausePanel.transform, "PauseSoundToggle", false, on => ui.TogglePauseSound(on));
        // The countdown ends with the clip's event OnEndAnim, which gives RUNTIME back.
        ui.resumePanel = Panel(C, "ResumePanel");
        ui.resumePanel.AddComponent<ResumPanel>();
        AnimationClip countdown = Clip(3f, false);
        // The event fires at 3 s, which is the clip's full length, so OnEndAnim is called when the
        // countdown ends.
        countdown.events.Add(new AnimationEvent { time = 3f, functionName = "OnEndAnim" });
        Animator countdownAnim = ui.resumePanel.AddComponent<Animator>();
        countdownAnim.runtimeAnimatorController = Controller("Countdown", countdown, null, null);
        // It counts while the game is paused (time scale 0).
        countdownAnim.updateMode = AnimatorUpdateMode.UnscaledTime;

        BuildMenu(C);
        BuildSkinPanel(C);

        // BuyResult is made with Obj rather than Panel, so unlike the panels it starts active.
        GameObject result = Obj(C, "BuyResult", typeof(RectTransform), typeof(Animator), typeof(CanvasGroup), typeof(Menu));
        ui.resultImage = Obj(result.transform, "ResultImage").AddComponent<Image>();
        ui.resultText = Txt(result.transform, "ResultText");
        ui.buySkinButton = Panel(result.transform, "BuySkinButton");
        ui.buySkinText = Txt(ui.buySkinButton.transform, "BuySkinText");
        ui.duplicateRewardText = Txt(Panel(result.transform, "DuplicateReward").transform, "DuplicateRewardText");
        // The close button calls ShowGetGem with -1.
        Btn(result.transform, "ResultCloseButton", () => ui.ShowGetGem(-1));
        ui.gemSprite = new Sprite { name = "Gem" };
        ui.gemColor = new Color(0.3f, 0.8f, 1f, 1f);

        ui.cllcPanel = Panel(C, "CollectiblePanel");
        // "New!" is the only text given a value at build time. Every other Txt starts empty.
        ui.cllcNewTxt = Txt(ui.cllcPanel.transform, "CllcNewText", "New!");
        ui.cllcNameTxt = Txt(ui.cllcPanel.transform, "CllcNameText");
        ui.cllcIcon = Obj(ui.cllcPanel.transform, "CllcIcon").AddComponent<Image>();
        ui.cllcRarity = Obj(ui.cllcPanel.transform, "CllcRarity").AddComponent<Image>();
        Btn(ui.cllcPanel.transform, "CollectibleCloseButton", () => ui.TogglePanel(ui.cllcPanel));
        ui.lvNoticeText = Txt(C, "LvNoticeText");
        ui.lvNoticeText.gameObject.AddComponent<Animator>();

        // BuildNotice assigns notice, which the collection buttons built in BuildSkinPanel call
        // when tapped.
        BuildPackageAD(C);
        BuildNotice(C);
        // Fill runs after every explicit assignment above, so it only blanks UIManager and
        // SkinManager fields that are still null. The blanks become children of the canvas, named
        // after their fields.
        Fill(ui);
        Fill(skinm);
    }

    void BuildEndPanel(Transform C)
    {
        GameObject end = Panel(C, "EndPanel");
        gm.endPanel = end;
        Transform E = end.transform;
        // The retry label is the Text inside RetryButton. Btn returns the Button, and its
        // transform is the parent passed to Txt.
        lm.TapToRetryText = Txt(Btn(E, "RetryButton", () => gm.Outro()).transform, "TapToRetryText");
        Btn(E, "HomeButton", () => gm.ToMainMenu());
        // ui.menuPanel is assigned later, in BuildMenu, and is read only when the button is
        // tapped.
        ui.androidMenuButtonAtEnd = Btn(E, "MenuButton", () => ui.TogglePanel(ui.menuPanel)).gameObject;
        ui.buttonCapture = Btn(E, "CaptureButton", () => ui.ToggleCapturePanel(gm.capturePanel));
        ui.endPanelRateButton = Btn(E, "RateButton", () => ui.ShowMarket()).gameObject;
        ui.ratePanel = Panel(E, "RatePanel");
        Btn(ui.ratePanel.transform, "RateButton", () => ui.ShowMarket());

        ui.comboGO = Panel(E, "ComboPanel");
        ui.crntBestComboText = Txt(ui.comboGO.transform, "CrntBestComboText");
        ui.totalBestComboText = Txt(ui.comboGO.transform, "TotalBestComboText");
        ui.allBestComboImg = Obj(ui.comboGO.transform, "AllBestComboImg");
        ui.crntBestComboImg = Obj(ui.comboGO.transform, "CrntBestComboImg");

        // The end screen's reward panels, one shown at a time.
        ui.GemInfoPanel = Panel(E, "GemInfoPanel");
        Transform G = ui.GemInfoPanel.transform;
        // NewTreePanel, SharePanel, RewardVideoPanel, FreeGiftPanel and SkinADPanel are all hidden
        // children of GemInfoPanel.
        ui.newTreePanel = Panel(G, "NewTreePanel");
        ui.newTreeText = Txt(ui.newTreePanel.transform, "NewTreeText");
        ui.useGemCountText = Txt(ui.newTreePanel.transform, "UseGemCountText");
        // Skin gacha is reached from this end-screen button.
        Btn(ui.newTreePanel.transform, "NewTreeButton", () => skinm.SkinGacha());
        ui.sharePanel = Panel(G, "SharePanel");
        ui.buttonShare = Btn(ui.sharePanel.transform, "ShareButton", () => ui.ShareCapture());
        ui.sharePanelScreenShotPreview = Obj(ui.sharePanel.transform, "ScreenShotPreview", typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
        // The preview is 225 by 400, a 9:16 shape.
        ui.sharePanelScreenShotPreview.GetComponent<RectTransform>().sizeDelta = new Vector2(225f, 400f);
        ui.rewardVideoPanel = Panel(G, "RewardVideoPanel");
        ui.rewardVideoText = Txt(ui.rewardVideoPanel.transform, "RewardVideoText");
        ui.rewardGemCountText = Txt(ui.rewardVideoPanel.transform, "RewardGemCountText");
        ui.rewardVideoButton = Btn(ui.rewardVideoPanel.transform, "RewardVideoButton", () => video.ShowRewardVideo()).gameObject;
        ui.freeGiftPanel = Panel(G, "FreeGiftPanel");
        ui.freeGiftText = Txt(ui.freeGiftPanel.transform, "FreeGiftText");
        ui.freeGiftTimeText = Txt(ui.freeGiftPanel.transform, "FreeGiftTimeText");
        ui.freeGiftGemImg = Obj(ui.freeGiftPanel.transform, "FreeGiftGemImg");
        ui.freeGiftButton = Btn(ui.freeGiftPanel.transform, "FreeGiftButton", () => ui.FreeGiftReward()).gameObject;
        ui.skinADPanel = Panel(G, "SkinADPanel");
        ui.skinADIcon = Obj(ui.skinADPanel.transform, "SkinADIcon").AddComponent<Image>();
        ui.skinADNameText = Txt(ui.skinADPanel.transform, "SkinADNameText");
        ui.skinADPriceText = Txt(ui.skinADPanel.transform, "SkinADPriceText");
        // Passing null adds no listener, so this button has no click handler here.
        ui.skinADBuyButton = Btn(ui.skinADPanel.transform, "SkinADBuyButton", null);
    }

    void BuildMenu(Transform C)
    {
        GameObject menu = Panel(C, "MenuPanel");
        // One hidden panel is shared, as menuPanel, by both UIManager and GameManager.
        ui.menuPanel = gm.menuPanel = menu;
        Transform M = menu.transform;
        // Both toggles start off, and their values are set before their handlers are added, so
        // building them calls neither handler.
        ui.menuSoundToggle = Tgl(M, "MenuSoundToggle", false, on => ui.ToggleMenuSound(on));
        ui.menuTutorialToggle = Tgl(M, "TutorialToggle", false, on => ui.ToggleTutorial(on));
        // The language label is the Text inside LanguageButton.
        ui.menuLanguageText = Txt(Btn(M, "LanguageButton", () => ui.CycleLanguageButton()).transform, "LanguageText");
        // creditPanel is assigned a few lines down. The lambda reads it when tapped.
        Btn(M, "CreditButton", () => ui.TogglePanel(ui.creditPanel));
        Btn(M, "RestoreButton", () => purchaser.RestorePurchases());
        Btn(M, "OfferwallButton", () => offerwall.ShowOfferwall());
        // The cloud icon shows whether the sign-in went through.
        gpgs.cloudGO = Obj(Btn(M, "CloudButton", () => gpgs.CheckAnth()).transform, "CloudIcon");
        Btn(M, "FacebookPageButton", () => ui.ShowFacebookPage());
        Btn(M, "StudioPageButton", () => ui.ShowStudioPage());
        // The native rate popup (UIManager's "NativePopup" object); shown until rated or declined.
        ui.rate = Btn(M, "RatePopupButton", () => NativePopup.CreateRatePopup()).gameObject;
        ui.creditPanel = Panel(C, "CreditPanel");
        ui.exitPanel = Panel(C, "ExitPanel");
        // The exit panel has two buttons: yes calls ConfirmQuit, and no hides the panel again.
        Btn(ui.exitPanel.transform, "ExitYesButton", () => ui.ConfirmQuit());
        Btn(ui.exitPanel.transform, "ExitNoButton", () => ui.TogglePanel(ui.exitPanel));
    }

    // The skin shop: three tabs over the trunk skins, the bud skins and the collection.
    void BuildSkinPanel(Transform C)
    {
        ui.skinPanel = Panel(C, "SkinPanel");
        Transform S = ui.skinPanel.transform;
        Btn(S, "SkinCloseButton", () => ui.TogglePanel(ui.skinPanel));
        Btn(S, "ConfirmSkinButton", () => skinm.ConfirmSkinIdx());
        skinm.skinCountText = Txt(S, "SkinCountText");
        // The three tabs share this ToggleGroup. TreeToggle starts on and the other two start off.
        ToggleGroup tabs = Obj(S, "Tabs").AddComponent<ToggleGroup>();
        // Every tab handler drops the bool and calls ToggleSkinScroll with no arguments.
        ui.TreeToggle = Tgl(tabs.transform, "TreeToggle", true, on => ui.ToggleSkinScroll(), tabs);
        ui.budToggle = Tgl(tabs.transform, "BudToggle", false, on => ui.ToggleSkinScroll(), tabs);
        ui.collectToggle = Tgl(tabs.transform, "CollectToggle", false, on => ui.ToggleSkinScroll(), tabs);

        // TreeScroll is made with Obj, so it starts active to match TreeToggle being on.
        // VectorScroll and CollectScroll are Panels and start hidden.
        ui.TreeScroll = Obj(S, "TreeScroll");
        // The out arguments fill skinm.trunkSkinImage and lm.TreeSkinTexts with 21 entries each.
        // The bud list below fills its own arrays with 16.
        skinm.trunkSkinToggle = SkinEntries(ui.TreeScroll, "TrunkSkin", TrunkSkins, SkinType.TRUNK, n => skinm.CheckBuyTrunkSkin(n), out skinm.trunkSkinImage, out lm.TreeSkinTexts);
        ui.VectorScroll = Panel(S, "VectorScroll");
        skinm.budSkinToggle = SkinEntries(ui.VectorScroll, "BudSkin", BudSkins, SkinType.BUD, n => skinm.CheckBuyBudSkin(n), out skinm.budSkinImage, out lm.BudSkinTexts);

        ui.collectScroll = Panel(S, "CollectScroll");
        Transform content = Obj(ui.collectScroll.transform, "Content").transform;
        // k is the table's length, 15, so the button, sprite and text arrays all line up with the
        // prefabs.
        int k = Collectibles.Length;
        skinm.collectibleButton = new Button[k];
        skinm.collectibleImage = new Sprite[k];
        lm.collTexts = new Text[k];
        for (int i = 0; i < k; i++)
        {
            // A copy is made per pass. If the lambda captured i, every button would see its final
            // value, 15, after the loop.
            int n = i;
            // notice is still null at this point. The lambda reads it at click time, by which
            // point BuildNotice has set it.
            Button b = Btn(content, "Collectible" + i, () => notice.ShowHint(n));
            Obj(b.transform, "Image").AddComponent<Image>();
            Obj(b.transform, "Rarity").AddComponent<Image>();
            Obj(b.transform, "Button");
            lm.collTexts[i] = Txt(b.transform, "Name");
            skinm.collectibleButton[i] = b;
            // Each sprite is named after its entry's id, so index 0 gets "Cllc100" and index 14
            // gets "Cllc603".
            skinm.collectibleImage[i] = new Sprite { name = "Cllc" + Collectibles[i].id };
        }
        // The three rarity sprites, in the order Normal, Rare, Legend.
        skinm.collectibleRarity = new[] { new Sprite { name = "Normal" }, new Sprite { name = "Rare" }, new Sprite { name = "Legend" } };
    }

    // The entries of one skin list, in skin order (SkinUIElement takes its index from its sibling
    // index): the toggle, its images, the lock overlay with the store and gem prices, the name.
    Toggle[] SkinEntries(GameObject scroll, string prefix, int count, SkinType type, Action<int> buyWithGems, out Sprite[] images, out Text[] names)
    {
        // All entries share this group, so the skin toggles of one list belong to one group.
        ToggleGroup group = Obj(scroll.transform, "Content").AddComponent<ToggleGroup>();
        Toggle[] toggles = new Toggle[count];
        images = new Sprite[count];
        names = new Text[count];
        for (int i = 0; i < count; i++)
        {
            // The copy keeps each entry's own index for the gem-price handler, as in the
            // collection loop.
            int n = i;
            // Entries are created in order, so entry i's sibling index is i.
            GameObject entry = Obj(group.transform, prefix + i);
            SkinUIElement element = entry.AddComponent<SkinUIElement>();
            element.type = type;
            Image toggleImage = Obj(entry.transform, "Toggle").AddComponent<Image>();
            Obj(toggleImage.transform, "Check").AddComponent<Image>();
            GameObject lockScreen = Obj(entry.transform, "Button");
            // The store-price button calls the entry's own BuySkin, while the gem-price button
            // calls back with the entry's index.
            Txt(Btn(lockScreen.transform, "Panel", () => element.BuySkin()).transform, "Text");
            Txt(Btn(lockScreen.transform, "InGamePrice", () => buyWithGems(n)).transform, "Text");
            names[i] = Txt(entry.transform, "Name");
            // With a null name, the toggle goes on the entry object itself. It starts off, and it
            // joins the shared group.
            toggles[i] = Tgl(entry.transform, null, false, on => element.OnSkinToggle(on), group);
            images[i] = new Sprite { name = prefix + i };
        }
        return toggles;
    }

    void BuildPackageAD(Transform C)
    {
        GameObject panel = Panel(C, "PackageADPanel");
        PackageAD package = panel.AddComponent<PackageAD>();
        // The panel is kept on ui as its PackageAD component. The close button reaches the object
        // through .gameObject.
        ui.packageAD = package;
        Transform back = Obj(panel.transform, "back").transform;
        package.HeadTitle = Txt(back, "HeadTitle");
        package.packageNameText = Txt(back, "PackageNameText");
        package.packageDesc = Txt(back, "PackageDesc");
        package.noadIcon = new Sprite { name = "NoAd" };
        // Six items go under back/Body/SkinImages.
        PackageItems(Obj(Obj(back, "Body").transform, "SkinImages").transform);
        Btn(back, "PackageBuyButton", () => purchaser.BuyStarterPack());
        Btn(back, "PackageCloseButton", () => ui.TogglePanel(ui.packageAD.gameObject));
    }

    // The six items of the starter pack: four trunk skins, a bud skin and no-ad.
    static void PackageItems(Transform parent)
    {
        // Each item has a PackageElement, an Image child named "Image" and a Text child named
        // "Desc".
        for (int i = 0; i < 6; i++)
        {
            GameObject item = Obj(parent, "Item" + i, typeof(PackageElement));
            Obj(item.transform, "Image").AddComponent<Image>();
            Txt(item.transform, "Desc");
        }
    }

    // The notices, each with the child paths Notice reads and its close button.
    void BuildNotice(Transform C)
    {
        // Every notice panel is a hidden child of this object, each with its own close button.
        GameObject go = Obj(C, "Notice", typeof(Animator));
        notice = go.AddComponent<Notice>();
        notice.ErrorPanel = NoticePanel(go, "ErrorPanel");
        // The error text is built but not stored on any field.
        Txt(notice.ErrorPanel.transform, "Text");
        notice.GemPanel = NoticePanel(go, "GemLackPanel");
        lm.NoticeGemLack = Txt(notice.GemPanel.transform, "Text");
        notice.HintPanel = NoticePanel(go, "HintPanel");
        Transform image = Obj(notice.HintPanel.transform, "Image").transform;
        Txt(Obj(image, "Title").transform, "Text");
        Txt(image, "Desc");
        // Each term is an object holding a Text child named "Text".
        foreach (string term in new[] { "TrunkTerm", "BudTerm", "LevelTerm" })
        {
            Txt(Obj(image, term).transform, "Text");
        }
        notice.FreeSkinPanel = NoticePanel(go, "FreeSkinPanel");
        Transform body = Obj(Obj(notice.FreeSkinPanel.transform, "back").transform, "Body").transform;
        Txt(body, "Desc");
        Obj(body, "Image").AddComponent<Image>();
        notice.PackagePanel = NoticePanel(go, "PackagePanel");
        Transform pback = Obj(notice.PackagePanel.transform, "back").transform;
        Txt(pback, "Title");
        // The package notice reuses PackageItems, so it holds its own set of six items.
        PackageItems(Obj(pback, "Body").transform);
    }

    GameObject NoticePanel(GameObject notice, string name)
    {
        // The lambda captures this local panel, so each close button hides only its own panel.
        GameObject panel = Panel(notice.transform, name);
        Btn(panel.transform, "NoticeCloseButton", () => ui.TogglePanel(panel));
        return panel;
    }

    // The GameManager's serialized references, once the objects they name exist.
    void WireGameManager()
    {
        gm.branchGrow = branchGrow;
        gm.em = em;
        gm.bgPm = bgPm;
        gm.cllcm = cllcm;
        gm.trunkSizer = trunkSizer;
        // transform.Find looks for a direct child named "Marker" under the bud, which BuildWorld
        // created.
        gm.marker = bud.transform.Find("Marker").gameObject;
        // Both effects are made at the scene root and start active.
        gm.growAnim = Obj(null, "GrowEffect", typeof(Animator)).GetComponent<Animator>();
        gm.lineAnim = Obj(null, "LineEffect", typeof(Animator)).GetComponent<Animator>();
        gm.camTarget = camTarget;
        gm.target = Obj(null, "CamTargetGoal").transform;
        gm.speed = 4f;
        gm.Rotation_Friction = 1f;
        gm.trunkRoot = trunkRoot;
        // GameManager gets one trunk template and one appear effect, both under P.
        gm.trunks = new[] { TrunkTemplate() };
        gm.trnkApprEffects = new[] { Effect("TrunkAppearEffect") };
        gm.chaser = chaser;
        gm.chaserDist = 3;

        // Pigeons fly off the end screen, one per gem of the try.
        GameObject pigeon = Obj(P, "Pigeons");
        CllcHorizontalMover m = HorizontalMover(pigeon, "Pigeon", 4f);
        // This mover sets isCountSet, while the clouds' movers do not. Its times (0.5 s, gaps of
        // 0.3 s + 0.3 s) are far shorter than the clouds' 8 s and 2 s + 2 s.
        m.isCountSet = true;
        m.lastTime = 0.5f;
        m.intervalBase = 0.3f;
        m.intervalRange = 0.3f;
        gm.pigeonPrefab = pigeon;
    }

    GameObject TrunkTemplate()
    {
        // The Trunk component sits on the root. TrunkModel holds two meshes, and ScaleBase is an
        // empty child.
        GameObject trunk = Obj(P, "Trunk", typeof(Animator), typeof(Trunk));
        Transform model = Obj(trunk.transform, "TrunkModel").transform;
        MeshObj(model, "TrunkMesh");
        MeshObj(model, "lodMesh");
        Obj(trunk.transform, "ScaleBase");
        return trunk;
    }

    // ---- building blocks ----

    static GameObject Obj(Transform parent, string name, params Type[] components)
    {
        // new GameObject(name, components) adds each listed component when it is created.
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            // With a null parent, the object stays at the scene root. Callers that need a position
            // set localPosition after this call.
            go.transform.SetParent(parent);
        }
        return go;
    }

    // A panel starts hidden.
    static GameObject Panel(Transform parent, string name)
    {
        GameObject go = Obj(parent, name);
        // Deactivating the panel also hides its children, so FindActive cannot reach it until
        // something shows it.
        go.SetActive(false);
        return go;
    }

    static GameObject MeshObj(Transform parent, string name)
    {
        GameObject go = Obj(parent, name, typeof(MeshFilter), typeof(MeshRenderer));
        // Each mesh object gets its own material, named after the object.
        go.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
        return go;
    }

    static Text Txt(Transform parent, string name, string text = "")
    {
        Text t = Obj(parent, name).AddComponent<Text>();
        // Texts left empty are skipped by Texts().
        t.text = text;
        return t;
    }

    static Button Btn(Transform parent, string name, UnityAction onClick)
    {
        Button b = Obj(parent, name).AddComponent<Button>();
        if (onClick != null)
        {
            // A null action is allowed and leaves the button with no listener.
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    // A toggle on its own object, or on the parent when name is null; its value is set before the
    // handler is added, as the scene file holds it.
    static Toggle Tgl(Transform parent, string name, bool isOn, UnityAction<bool> onChange, ToggleGroup group = null)
    {
        // With a null name, the toggle is added to the parent object itself rather than to a new
        // child.
        Toggle t = (name == null ? parent.gameObject : Obj(parent, name)).AddComponent<Toggle>();
        // isOn is set before the listener exists, so building a toggle never calls its handler.
        // The group is set before the listener too.
        t.isOn = isOn;
        t.group = group;
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    static AnimationClip Clip(float length, bool deactivateAtEnd)
    {
        return new AnimationClip { length = length, deactivateAtEnd = deactivateAtEnd };
    }

    static RuntimeAnimatorController Controller(string name, AnimationClip onEnable, string trigger, AnimationClip triggerClip)
    {
        // With no trigger, the controller holds only its enable clip, which may be null.
        RuntimeAnimatorController c = new RuntimeAnimatorController { name = name, enableClip = onEnable };
        if (trigger != null)
        {
            c.triggerClips[trigger] = triggerClip;
        }
        return c;
    }

    // A one-shot effect: it plays when enabled and hides itself at the end.
    GameObject Effect(string name)
    {
        GameObject go = Obj(P, name, typeof(ParticleSystem), typeof(Animator));
        // Every effect template is a child of P. It plays a 1 s clip on enable, and the clip
        // deactivates it at the end.
        go.GetComponent<Animator>().runtimeAnimatorController = Controller(name, Clip(1f, true), null, null);
        return go;
    }

    static AudioClip[] Clips(string name, int count)
    {
        // Clips are named with a zero-based suffix, so Clips("Hit", 6) gives Hit0 to Hit5.
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = new AudioClip { name = name + i };
        }
        return clips;
    }

    // Gives each serialized UnityEngine.Object field still null (and each null array of them, as one
    // element) a blank of its type: a child object for a GameObject or component, a new asset else.
    static void Fill(Component owner)
    {
        // The loop walks from the concrete type up to, but not including, MonoBehaviour. Every
        // call here passes a MonoBehaviour subclass. DeclaredOnly makes each level list only its
        // own fields, so none is visited twice.
        for (Type t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Private fields count only when marked SerializeField. Public fields are always
                // taken.
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                {
                    continue;
                }
                Type ft = f.FieldType;
                // Only a null array gets one blank element. An existing array is left alone, even
                // if its slots are null.
                if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(owner) == null)
                {
                    // The array is created with the field's element type, so for example a Text[]
                    // field gets a one-element Text[] holding a blank Text.
                    Array a = Array.CreateInstance(ft.GetElementType(), 1);
                    a.SetValue(Blank(ft.GetElementType(), f.Name, owner.transform), 0);
                    f.SetValue(owner, a);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && (Object)f.GetValue(owner) == null)
                {
                    // The cast to UnityEngine.Object makes the null test use Unity's equality, so
                    // a destroyed object also counts as null.
                    f.SetValue(owner, Blank(ft, f.Name, owner.transform));
                }
            }
        }
    }

    static Object Blank(Type type, string name, Transform owner)
    {
        if (type == typeof(GameObject))
        {
            // GameObject fields get a new child of the owner, named after the field.
            return Obj(owner, name);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Obj(owner, name);
            // Transform cannot be added as a second component, so a Transform field gets the
            // child's own transform. Any other component type is added to the child.
            return type == typeof(Transform) ? go.transform : go.AddComponent(type);
        }
        // Any other type, such as an asset, is created with its parameterless constructor and
        // named after the field.
        Object o = (Object)Activator.CreateInstance(type);
        o.name = name;
        return o;
    }

    // ---- what the host does with typed commands ----

    // The active object by name (a clone's "(Clone)" may be left out), or by a path under it.
    public static GameObject FindActive(string path)
    {
        // Splitting at the first slash only means "Canvas/EndPanel/RetryButton" gives a root name
        // "Canvas" and a path "EndPanel/RetryButton".
        string[] parts = path.Split(new[] { '/' }, 2);
        // GameObject.Find returns only active objects. The second lookup finds an instantiated
        // copy by its "(Clone)" name.
        GameObject go = GameObject.Find(parts[0]) ?? GameObject.Find(parts[0] + "(Clone)");
        if (go != null && parts.Length > 1)
        {
            Transform t = go.transform.Find(parts[1]);
            // transform.Find also returns inactive children, so the activeInHierarchy check drops
            // anything hidden under a hidden panel.
            go = t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
        return go;
    }

    // Clicks a button or flips a toggle, as a tap on it does; false when there is none.
    public static bool Click(string path)
    {
        GameObject go = FindActive(path);
        // If one object has both a Button and a Toggle, the Button is clicked and the Toggle is
        // left alone.
        Button b = go != null ? go.GetComponent<Button>() : null;
        Toggle t = go != null ? go.GetComponent<Toggle>() : null;
        if (b != null)
        {
            b.OnPointerClick(null);
        }
        else if (t != null)
        {
            t.OnPointerClick(null);
        }
        // The result is false when the path resolves to nothing, or to an object with neither
        // component.
        return b != null || t != null;
    }

    // The screen: each active, enabled Text with something in it, as "name: text".
    public List<string> Texts()
    {
        List<string> lines = new List<string>();
        // GetComponentsInChildren without the includeInactive flag skips inactive objects, so
        // hidden panels add nothing.
        foreach (Text t in canvas.GetComponentsInChildren<Text>())
        {
            // IsActive also requires the component to be enabled. Empty texts, which is every Txt
            // left at its default, are left out.
            if (t.IsActive() && t.text.Length > 0)
            {
                // Line breaks become spaces, so each Text makes exactly one entry, for example
                // "LvText: Level 3" from a text of "Level\n3".
                lines.Add(t.name + ": " + t.text.Replace("\n", " "));
            }
        }
        return lines;
    }
}
