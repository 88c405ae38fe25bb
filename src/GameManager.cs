/*
 * Runs one round of a vertical tree-growing game and owns its persistent progress. A singleton
 * holds the round state, score, gems and clean-hit combo, and pushes each change into UI texts and
 * animators. Awake builds object pools and loads the save; Start runs Intro, which calls
 * InitialiseScene to lay out a ring of pooled trunk pieces. During a run, each Score call raises
 * the level, raises new trunks through AddTrunk and moves the camera target in SetLevel. FailGrow
 * schedules GameOver, which records bests, rescales the trunks and saves a SaveData snapshot,
 * which ValidateLoadedData brings up to the current skin counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager whose Awake runs; any later copy destroys its GameObject.
    /// </summary>
    public static GameManager instance;

    public BranchGrow branchGrow;
    public EnergyManager em;
    public BgParticleManager bgPm;
    public SkinManager skinm;
    public CollectibleManager cllcm;
    public ColorManager clrm;
    public EndingTrunkSizer trunkSizer;

    public Purchaser purchase;

    /// <summary>
    /// Every assignment runs SetState, even when the value is unchanged, so panels, time scale and
    /// frame rate are applied again each time.
    /// </summary>
    public GameState gState
    {
        get { return _gState; }
        set
        {
            _gState = value;
            SetState(_gState);
        }
    }
    private GameState _gState;

    /// <summary>
    /// The bud's height in trunk units. InitialiseScene resets it to 0, Score adds to it, and
    /// SetLevel uses it as the camera target's y.
    /// </summary>
    public int level = 1;

    /// <summary>
    /// Counts runs started since launch, because GameStart increments it and it is not saved.
    /// InitialiseScene uses it to decide when to offer the free trial, the package ad and the gift
    /// panel.
    /// </summary>
    public int tryCount;

    public bool isTutorial;

    public int _score;
    private int bestScore;

    /// <summary>
    /// The delta animation runs only for nonzero values: going from 12 to 15 shows "+3". Setting 0,
    /// as InitialiseScene does, only clears the counter text.
    /// </summary>
    public int score
    {
        get { return _score; }
        set
        {
            if (value != 0)
            {
                scoreAnimText.text = string.Format("+{0}", value - _score);
                scoreAnim.SetTrigger("Score");
            }
            _score = value;
            lvText.text = string.Format("{0}", score);
        }
    }

    public int _gem;
    private int currentGemIncome;
    private int thisTryGemIncome;

    /// <summary>
    /// The change is taken from the old value and added to this run's income. Feedback plays only
    /// when the change is positive, so spending lowers thisTryGemIncome quietly. Start assigns gem
    /// = gem, a zero change, only to paint gemText.
    /// </summary>
    public int gem
    {
        get { return _gem; }
        set
        {
            currentGemIncome = value - _gem;
            _gem = value;

            gemText.text = string.Format("{0}", _gem);

            thisTryGemIncome += currentGemIncome;
            if (currentGemIncome > 0)
            {
                AudioManager.instance.PlayGetGem();
                ShowCurrentGem(currentGemIncome);
            }
        }
    }

    /// <summary>
    /// The stored combo value; all UI side effects come from the cleanHitCombo setter.
    /// </summary>
    private int _cleanHitCombo;
    /// <summary>
    /// All-time best combo, saved as SaveData.bestCombo.
    /// </summary>
    private int TotalBestCombo;
    /// <summary>
    /// Best combo of the current run; GameStart resets it to 0.
    /// </summary>
    private int crntBestCombo;

    /// <summary>
    /// The panel shows only from 2 upward. The suffix grows with the value: 2 to 4 give "X{n}!", 5
    /// to 9 give "!!", and 10 or more give "!!!". Score raises the combo one step at a time, so the
    /// achievements at exactly 3, 5 and 10 fire as the combo passes those values.
    /// </summary>
    private int cleanHitCombo
    {
        get
        {
            return _cleanHitCombo;
        }
        set
        {
            _cleanHitCombo = value;
            bool isActive = value > 1;
            cleanHitComboPanel.SetActive(isActive);
            if (isActive)
            {
                string desc;
                if (value >= 10)
                {
                    desc = "X{0}!!!";
                }
                else if (value >= 5)
                {
                    desc = "X{0}!!";
                }
                else
                {
                    desc = "X{0}!";
                }
                cleanHitComboText.text = string.Format(desc, cleanHitCombo);
                cleanHitComboAnim.SetTrigger("Combo");

                // Score raises the combo before it updates the record fields, so these comparisons
                // see the old records. With an all-time best of 4, a new combo of 5 lights the
                // all-time badge.
                if (cleanHitCombo > TotalBestCombo)
                {
                    allBestComboImg.SetActive(true);
                    crntBestComboImg.SetActive(false);
                }
                else if (cleanHitCombo > crntBestCombo)
                {
                    allBestComboImg.SetActive(false);
                    crntBestComboImg.SetActive(true);
                }
                else
                {
                    allBestComboImg.SetActive(false);
                    crntBestComboImg.SetActive(false);
                }

                if (cleanHitCombo == 3)
                {
                    GPGSManager.instance.DoAchievementCombo(0);
                }
                else if (cleanHitCombo == 5)
                {
                    GPGSManager.instance.DoAchievementCombo(1);
                }
                else if (cleanHitCombo == 10)
                {
                    GPGSManager.instance.DoAchievementCombo(2);
                }
            }
        }
    }

    /// <summary>
    /// A stored 0 means "random": the getter then returns randTrunkSkin. Setting 0 rolls a new
    /// random skin first, so the refreshes below already see the rolled skin. Every assignment also
    /// flags isReserveShareCapture.
    /// </summary>
    public int selectTrunkSkin
    {
        get
        {
            if (_selectTrunkSkin == 0)
            {
                return randTrunkSkin;
            }
            else
            {
                return _selectTrunkSkin;
            }
        }
        set
        {
            if (value == 0)
            {
                SetRandSkin(SkinType.TRUNK);
            }
            _selectTrunkSkin = value;
            // bgPm and branchGrow are checked, but trunkSizer is not, so trunkSizer must be
            // assigned before any skin assignment, including the one LoadData makes during Awake.
            if (bgPm != null)
            {
                bgPm.SetBgParticle(selectTrunkSkin);
            }
            if (branchGrow != null)
            {
                branchGrow.SetCurrentLeaves();
            }
            trunkSizer.SetTrunkScaleParts(selectTrunkSkin);
            isReserveShareCapture = true;
        }
    }

    /// <summary>
    /// Uses the same 0-means-random rule as selectTrunkSkin, with no further side effects.
    /// </summary>
    public int selectBudSkin
    {
        get
        {
            if (_selectBudSkin == 0)
            {
                return randBudSkin;
            }
            else
            {
                return _selectBudSkin;
            }
        }
        set
        {
            if (value == 0)
            {
                SetRandSkin(SkinType.BUD);
            }
            _selectBudSkin = value;
        }
    }

    public bool noAdPurchased
    {
        get { return isNoAdPurchased; }
    }

    /// <summary>
    /// Raw selection as saved. 0 keeps the random preference, while randTrunkSkin holds the skin
    /// rolled for it.
    /// </summary>
    private int _selectTrunkSkin;
    private int randTrunkSkin = 1;

    private int _selectBudSkin;
    private int randBudSkin = 1;

    public bool isReserveShareCapture;
    public bool isInFreeTrySkin;

    /// <summary>
    /// Ownership flags indexed by skin or item id. ValidateLoadedData marks indices 0 and 1 as
    /// owned by default.
    /// </summary>
    public List<bool> trunkCollect;
    public List<bool> budCollect;
    public List<bool> collCollect;
    public List<bool> packageCollect;
    private bool isNoAdPurchased;

    public Text lvText;
    public Button startButton;

    public Animator scoreAnim;
    private Text scoreAnimText;

    public GameObject bestScorePanel;
    public Text bestScoreText;
    public GameObject bestScoreIcon;

    private bool isBeatBest = false;

    private string bestScoreDesc;

    public Animator gemAnim;
    private RectTransform gemRect;
    public RectTransform CanvasRect;

    public Text gemText;
    public Text currentGemText;
    private Animator currentGemAnim;

    public GameObject cleanHitComboPanel;
    public Text cleanHitComboText;
    public Animator cleanHitComboAnim;

    public GameObject allBestComboImg;
    public GameObject crntBestComboImg;

    public GameObject mainPanel;
    public GameObject runtimePanel;

    public GameObject runtimeTextPanel;
    private Animator runtimeTextAnim;

    public GameObject menuPanel;
    public GameObject endPanel;
    public GameObject blockPanel;

    public GameObject capturePanel;

    private float camDefaultSize;
    private float camDefaultHeight;

    public GameObject marker;
    public Animator growAnim;
    public Animator lineAnim;

    public GameObject camTarget;
    public CamFocus camTargetFocus;

    [Header("Rotation")]
    public float camRotateSpeed = 1f;
    public float camRotDamping = 1f;

    public Quaternion targetRot;
    public float hrzntlVal;
    public float Rotation_Friction;

    private Vector3 camtargetDefaultRot;

    public GradientBase gb;

    public int trunkCount;
    public Transform trunkRoot;
    /// <summary>
    /// trunks holds the prefabs, and spawnTrunks is the ring of trunkPoolingSize pooled instances.
    /// trunkScripts runs parallel to spawnTrunks, index for index.
    /// </summary>
    public GameObject[] trunks;
    public GameObject[] spawnTrunks;
    Trunk[] trunkScripts;

    public int trunkPoolingSize = 50;

    ObjectPool[] trunkPools;
    /// <summary>
    /// The ring slot AddTrunk raises next. It starts at trunkPoolingSize - 1 and walks down with
    /// wrap-around: with 50 slots the first added trunk uses slot 49, then 48.
    /// </summary>
    int trunkSpawnBottomIdx;

    public float trunkMoveTime = 1f;
    /// <summary>
    /// Equals 1 / trunkMoveTime and is used as units per second in SmoothMovement; a trunkMoveTime
    /// of 0.5 gives 2.
    /// </summary>
    float inverseMoveTime;

    Trunk tTrunk;

    public GameObject[] trnkApprEffects;
    public ObjectPool[] trunkEffectPools;

    public Chaser chaser;
    public int chaserDist;
    /// <summary>
    /// Set to chaserDist + 1. Slots this deep or deeper are not rendered when the scene is built.
    /// </summary>
    int firstGroundIdx;

    int lastHue = 0;
    int bgStep = 0;
    int hueMinDist = 60;

    public Color gameMainColor;

    public Transform target;
    public float speed;

    public GameObject pigeonPrefab;
    private GameObject currentPigeon;

    public System.DateTime freeGiftTimeStamp;
    private GameObject fGiftPanel;

    private Vector2 touchOrigin = -Vector2.one;
    public float touchSensibility = 0.1f;
    public float touchMulti = 10f;

    // temp Vars
    private int choiceIdx, differ;

    Vector3 vtr2, growInitVtr, tVtr;

    GameObject tGo, pooledGo;
    Transform tTr;
    float scaleFactor;

    bool isClicked = false;
    static int increment = 10;

    /// <summary>
    /// Schedules the local push only when the app goes to the background, not when it resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            LocalPushManager.Instance.DoLocalPush();
        }
    }

    /// <summary>
    /// Camera defaults are captured here, before Intro lifts the camera in Start, so Outro and
    /// ToMainMenu can restore them. Load runs last because its skin setters touch bgPm, branchGrow
    /// and trunkSizer.
    /// </summary>
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);

        camDefaultSize = Camera.main.orthographicSize;
        camDefaultHeight = Camera.main.transform.localPosition.y;
        camTargetFocus = camTarget.GetComponent<CamFocus>();

        scoreAnimText = scoreAnim.GetComponent<Text>();
        currentGemAnim = currentGemText.GetComponent<Animator>();
        runtimeTextAnim = runtimeTextPanel.GetComponent<Animator>();
        gemRect = gemAnim.GetComponent<RectTransform>();

        purchase = GetComponent<Purchaser>();

        // Must run before any SmoothMovement coroutine starts.
        inverseMoveTime = 1f / trunkMoveTime;

        if (clrm == null)
        {
            clrm = FindObjectOfType<ColorManager>();
        }

        // Computed before Load, so it uses the unloaded skin value; InitialiseScene recomputes it
        // from the loaded skin.
        gameMainColor = clrm.GetMainColor(selectTrunkSkin);

        // set pools
        trunkPools = InitPools(trunks, trunkRoot, trunkPoolingSize);
        // Each appearance-effect prefab gets its own pool of 5.
        trunkEffectPools = InitPools(trnkApprEffects, trunkRoot, 5);
        firstGroundIdx = chaserDist+1;

        // Load runs here so that saved skins and gems are in place before Start builds the scene.
        Load();
    }

    // Use this for initialization
    void Start()
    {
        // Intro builds the scene before the gem text is painted.
        Intro();
        // init GUI
        gem = gem;
        
        // Read after Intro has reset the camera target's rotation, so auto-rotation continues from
        // there.
        hrzntlVal = camTarget.transform.rotation.eulerAngles.y;
    }

    // Update is called once per frame
    void Update()
    {
        // A frame that handles Escape skips all touch and rotation handling.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EscapeControl();
        }
        else
        {
            isClicked = false;

            float h = 0;
            // Only the first touch is read, and touches are ignored while paused or on the start
            // screen.
            if (Input.touchCount > 0 && gState != GameState.PAUSE && gState != GameState.START)
            {
                Touch myTouch = Input.touches[0];
                if (myTouch.phase == TouchPhase.Began)
                {
                // Record initial touch position.
                if (gState != GameState.RUNTIME)
                    {
                        // The swipe origin is recorded only outside RUNTIME, so swipe rotation
                        // works only on the end and capture screens.
                        touchOrigin = myTouch.position;
                    }
                    // While the delayed GameOver from FailGrow is pending, a tap is not counted,
                    // so taps in that 1.5 s cannot start a grow.
                    if (!IsInvoking("GameOver"))
                    {
                        isClicked = true;
                    }
                }
                else
                if (myTouch.phase == TouchPhase.Moved)
                {
                    if (gState != GameState.RUNTIME)
                    {
                        Vector2 touchEnd = myTouch.position;

                        float x = touchEnd.x - touchOrigin.x;
                        float y = touchEnd.y - touchOrigin.y;

                        // Only a mostly horizontal drag steers: a drag of (30, 10) pixels gives h
                        // = 1, while a drag of (5, 20) leaves h at 0 and the idle rotation takes
                        // over.
                        if (Mathf.Abs(x) > Mathf.Abs(y))
                        {
                            h = (x > 0 ? 1 : -1);
                        }
                    }
                }
                else
                if (myTouch.phase == TouchPhase.Canceled)
                {
                    // A negative x marks that no swipe origin is recorded.
                    if (touchOrigin.x >= 0)
                    {
                        touchOrigin.x = -1;
                        h = 0;
                    }
                }
            }
            // Idle rotation speed per state: START 0.1, RUNTIME 0.05, PAUSE and CAPTURE none, and
            // any other state 0.3.
            if (h == 0)
            {
                switch (gState)
                {
                    case GameState.START:
                        h = 0.1f;
                        break;
                    case GameState.RUNTIME:
                        h = 0.05f;
                        break;
                    case GameState.PAUSE:
                    case GameState.CAPTURE:
                        h = 0f;
                        break;
                    default:
                        h = 0.3f;
                        break;
                }
            }

            if (h != 0)
            {
                // With h = 1, camRotateSpeed = 1 and Rotation_Friction = 2, the angle advances 2
                // degrees per frame, and Repeat wraps 361 to 1.
                hrzntlVal += h * camRotateSpeed * Rotation_Friction;
                hrzntlVal = Mathf.Repeat(hrzntlVal, 360);

                targetRot = Quaternion.Euler(0f, hrzntlVal, 0f);
            }

            if (Quaternion.Angle(targetRot, camTarget.transform.rotation) > float.Epsilon)
            {
                // The damping is scaled by deltaTime, so each frame closes only a part of the gap,
                // which gives an eased turn.
                camTarget.transform.rotation = Quaternion.Slerp(camTarget.transform.rotation, targetRot, camRotDamping * Time.deltaTime);
            }

            if (isClicked && gState == GameState.RUNTIME)
            {
                branchGrow.StartGrow(false);
            }
        }
    }

    /// <summary>
    /// Runs after Update, moving the camera target toward target at speed units per second.
    /// SetLevel lifts target to the current level, so the camera climbs with the tree.
    /// </summary>
    void LateUpdate()
    {
        var step = speed * Time.deltaTime;
        camTarget.transform.position = Vector3.MoveTowards(camTarget.transform.position, target.position, step);
    }

    /// <summary>
    /// The time scale is reset to 1 first, so any state that follows PAUSE restores time. The frame
    /// rate is 60 in RUNTIME and 30 in every other state.
    /// </summary>
    void SetState(GameState gs)
    {
        Time.timeScale = 1f;
        int fps = 30;
        switch (gs)
        {
            case GameState.START:
                mainPanel.SetActive(true);
                runtimePanel.SetActive(false);
                endPanel.SetActive(false);
                bestScorePanel.SetActive(false);
                break;
            case GameState.RUNTIME:
                mainPanel.SetActive(false);
                runtimePanel.SetActive(true);
                UIManager.instance.pausePanel.SetActive(false);
                UIManager.instance.resumePanel.SetActive(false);
                UIManager.instance.pauseButton.interactable = true;
                fps = 60;
                break;
            case GameState.PAUSE:
                Time.timeScale = 0f;
                break;
            case GameState.END:
                UIManager.instance.pauseButton.interactable = false;
                blockPanel.gameObject.SetActive(false);
                endPanel.SetActive(true);
                bestScorePanel.SetActive(true);
                capturePanel.SetActive(false);

                runtimeTextPanel.SetActive(true);
                runtimeTextAnim.SetTrigger("Appear");
                break;
            case GameState.CAPTURE:
                endPanel.SetActive(false);
                capturePanel.SetActive(true);
                UIManager.instance.rtTextToggle.isOn = true;
                break;
            default:
                break;
        }
        // Gives 0.02 s at normal time and 0 while paused, so physics stops with time.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        Application.targetFrameRate = fps;
    }

    /// <summary>
    /// Escape is ignored during RUNTIME, and CAPTURE returns to END. Any state not listed here
    /// quits the app.
    /// </summary>
    void EscapeControl()
    {
        switch (gState)
        {
            case GameState.START:
                UIManager.instance.EscapeControl(gState);
                break;
            case GameState.RUNTIME:
                break;
            case GameState.PAUSE:
                UIManager.instance.EscapeControl(gState);
                break;
            case GameState.END:
                UIManager.instance.EscapeControl(gState);
                break;
            case GameState.CAPTURE:
                gState = GameState.END;
                break;
            default:
                Application.Quit();
                break;
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }

    /// <summary>
    /// Returns null for an empty prefab array. Otherwise pool i is made from the ObjectPool
    /// resource prefab, parented under parentT and filled with size copies of prefabs[i].
    /// </summary>
    public ObjectPool[] InitPools(GameObject[] prefabs, Transform parentT, int size)
    {
        if (prefabs.Length < 1)
        {
            return null;
        }

        ObjectPool[] pools = new ObjectPool[prefabs.Length];

        for (int i = 0; i < pools.Length; i++)
        {
            GameObject poolTarget = Instantiate(Resources.Load("Prefabs/ObjectPool"), transform.position, transform.rotation) as GameObject;
            poolTarget.transform.SetParent(parentT);

            pools[i] = poolTarget.GetComponent<ObjectPool>();
            pools[i].InitializePool(prefabs[i], size);
        }

        return pools;
    }

    //add trunk, bud level ++
    private Transform AddTrunk(int count, bool isInit = false)
    {
        // Each new trunk keeps the bud's x and z and stacks above the current top. With trunkCount
        // 7 and count 2, the trunks land at y 8 and 9. Only the last one is colored as the top
        // piece and returned; with count 0, this.transform is returned.
        Vector3 initVtr = Bud.instance.gameObject.transform.position;

        Transform rTr = this.transform;

        for (int i = 0; i < count; i++)
        {
            tGo = spawnTrunks[trunkSpawnBottomIdx];
            tGo.SetActive(true);

            Trunk trunk = tGo.GetComponent<Trunk>();
            
            trunk.ResetTrunk();
            trunk.SetRender(true);

            initVtr.y = i + trunkCount + 1;

            tGo.transform.localPosition = initVtr;

            trunkSpawnBottomIdx--;
            // Wraps below zero: for 50 slots, index 0 becomes -1, then 49.
            trunkSpawnBottomIdx = (int)Mathf.Repeat(trunkSpawnBottomIdx, trunkPoolingSize);

            trunk.ColorMesh(i+1 == count);

            if (i + 1 == count)
            {
                rTr = tGo.transform;
            }

            // The grow animations are staggered at 0.3 s, 0.7 s, 1.1 s and so on.
            trunk.GrowAnim(0.4f * i + 0.3f);
        }
        // The scene setup adds trunks without scoring; in a run, score rises by exactly the number
        // of trunks added.
        if (!isInit)
        {
            score += count;
        }
        trunkCount += count;
        return rTr;
    }

    //initialise
    public Transform InitialiseSpanwTrunks()
    {

        // Trunks from an earlier round are reset and hidden before fresh pooled pieces fill the
        // ring. Slot i sits at y = -i, so slot 0 is the top and is returned for
        // branchGrow.Initialise.
        camTarget.transform.position = Vector3.zero;

        trunkCount = 0;
        trunkSpawnBottomIdx = trunkPoolingSize - 1;

        if (spawnTrunks != null)
        {
            for (int i = 0; i < spawnTrunks.Length; i++)
            {
                // trunkScripts is non-null whenever spawnTrunks is, because the two arrays are
                // always replaced together.
                trunkScripts[i].ResetTrunk();
                spawnTrunks[i].SetActive(false);
            }
        }
        spawnTrunks = new GameObject[trunkPoolingSize];
        trunkScripts = new Trunk[trunkPoolingSize];

        tVtr = Vector3.zero;

        for (int i = 0; i < trunkPoolingSize; i++)
        {
            choiceIdx = UnityEngine.Random.Range(0, trunks.Length);
            choiceIdx = 0;
            tGo = trunks[choiceIdx];
            pooledGo = trunkPools[choiceIdx].GetPooledObject(tGo);

            pooledGo.SetActive(true);

            tVtr.y = -1 * i;

            tTrunk = pooledGo.GetComponent<Trunk>();
            // With chaserDist 3, firstGroundIdx is 4, so slots 0 to 3 render and slot 4 and deeper
            // start hidden.
            if (tVtr.y <= -1 * firstGroundIdx)
            {
                tTrunk.SetRender(false);
            }

            pooledGo.transform.localPosition = tVtr;

            spawnTrunks[i] = pooledGo;
            trunkScripts[i] = tTrunk;

            tTrunk.ColorMesh(i == 0);
        }

        return spawnTrunks[0].transform;
    }

    /// <summary>
    /// interval is the smaller of trunkCount + chaserDist and the ring size. Each active slot gets
    /// its distance upward from the bottom index: with 50 slots and a bottom index of 45, slot 47
    /// gets 2, slot 10 gets 15 (10 - 45 + 50), and slot 45 itself gets 50.
    /// </summary>
    private void GameOverTrunkScaling()
    {
        int interval = trunkCount + chaserDist < trunkPoolingSize ? trunkCount + chaserDist : trunkPoolingSize;

        for (int i = 0; i < trunkScripts.Length; i++)
        {
            if (!trunkScripts[i].gameObject.activeSelf)
            {
                continue;
            }

            differ = i - trunkSpawnBottomIdx;
            differ = differ > 0 ? differ : trunkPoolingSize + differ;
            scaleFactor = trunkSizer.GetTrunkScaleFactor(selectTrunkSkin, differ, interval);
            trunkScripts[i].SetScaleBase(scaleFactor);
        }

        branchGrow.ScaleDeco();
    }

    /// <summary>
    /// prevLv is the first new level and nextLv the last. Only these two are checked, and the
    /// collectible check for prevLv wins. From level 48 with score 2, prevLv is 49 and nextLv is
    /// 50, so the level-50 collectible is checked.
    /// </summary>
    public Transform Score(int score = 1, bool wasCleanHit = false)
    {
        int prevLv = level + 1;
        int nextLv = level + score;
        if (prevLv % 100 == 0 || prevLv == 25 || prevLv == 50)
        {
            cllcm.CheckCollecting(prevLv);
        }
        else if (nextLv % 100 == 0 || nextLv == 25 || nextLv == 50)
        {
            cllcm.CheckCollecting(nextLv);
        }

        LvAchievement(prevLv);
        LvAchievement(nextLv);

        if (clrm == null)
        {
            clrm = FindObjectOfType<ColorManager>();
        }
        gameMainColor = clrm.GetMainColor(selectTrunkSkin);

        // The level is raised before SetLevel, so the camera target and the hidden trunk slot
        // follow the new height.
        level = level + score;
        tTr = AddTrunk(score, false);
        SetLevel(wasCleanHit);

        if (wasCleanHit)
        {
            // The combo is raised before the records are updated, which the setter's badge logic
            // relies on. The gem reward equals the new combo: the third clean hit in a row pays 3
            // gems.
            cleanHitCombo++;
            if (cleanHitCombo > TotalBestCombo)
            {
                TotalBestCombo = cleanHitCombo;
                crntBestCombo = cleanHitCombo;
            }
            else if (cleanHitCombo > crntBestCombo)
            {
                crntBestCombo = cleanHitCombo;
            }
            gem += cleanHitCombo;
        }
        else if (cleanHitCombo >= 1)
        {
            cleanHitCombo = 0;
        }

        return tTr;
    }

    /// <summary>
    /// Maps level milestones 10, 25, 50, 100, 250, 500 and 1000 to achievement indices 0 to 6; any
    /// other level does nothing.
    /// </summary>
    void LvAchievement(int lv)
    {
        switch (lv)
        {
            case 10:
                GPGSManager.instance.DoAchievement(0);
                break;
            case 25:
                GPGSManager.instance.DoAchievement(1);
                break;
            case 50:
                GPGSManager.instance.DoAchievement(2);
                break;
            case 100:
                GPGSManager.instance.DoAchievement(3);
                break;
            case 250:
                GPGSManager.instance.DoAchievement(4);
                break;
            case 500:
                GPGSManager.instance.DoAchievement(5);
                break;
            case 1000:
                GPGSManager.instance.DoAchievement(6);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The grow effect is placed 0.1 above the hit and turned to match the bud. The viewport point
    /// (0 to 1) is mapped to canvas units centred on zero: viewport (0.75, 0.5) on an 800×600
    /// canvas gives (200, 0) for the gem icon.
    /// </summary>
    public void ShowCleanHitEffect(Vector3 hitEnergyCenter)
    {
        tVtr = growAnim.transform.position;
        tVtr.y = hitEnergyCenter.y + 0.1f;
        growAnim.transform.position = tVtr;
        growAnim.transform.localRotation = Bud.instance.gameObject.transform.rotation;
        
        growAnim.SetTrigger("Show");

        Vector2 appearVtrV2 = Camera.main.WorldToViewportPoint(hitEnergyCenter);
        Vector2 appearVtr2 = new Vector2(
            ((appearVtrV2.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
            ((appearVtrV2.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

        gemRect.anchoredPosition = appearVtr2;
        gemAnim.SetTrigger("Gem");
    }

    /// <summary>
    /// Places the line effect 0.1 above yPos, turned to match the bud, and plays its grow trigger.
    /// </summary>
    public void ShowShootEffect(float yPos)
    {
        tVtr = lineAnim.transform.position;
        tVtr.y = yPos + 0.1f;
        lineAnim.transform.position = tVtr;
        lineAnim.transform.localRotation = Bud.instance.gameObject.transform.rotation;

        lineAnim.SetTrigger("Grow");
    }

    /// <summary>
    /// Must be started with StartCoroutine. Each frame it moves at most inverseMoveTime × deltaTime
    /// toward end, and it finishes once the squared distance is at or below float.Epsilon.
    /// </summary>
    public IEnumerator SmoothMovement(Transform move, Vector3 end)
    {
        float sqrRemainingDistance = (move.transform.position - end).sqrMagnitude;

        while (sqrRemainingDistance > float.Epsilon)
        {
            Vector3 newPostion = Vector3.MoveTowards(move.transform.position, end, inverseMoveTime * Time.deltaTime);
            move.transform.position = newPostion;
            sqrRemainingDistance = (move.transform.position - end).sqrMagnitude;

            yield return null;
        }
    }

    /// <summary>
    /// Colors the mesh through the depth overload, which passes gameMainColor on. When setBG is
    /// true, it also sends the background gradient pair for the current trunk skin to gb.ReColor.
    /// </summary>
    public void ColorMesh(Transform tr, MeshFilter mf, bool setBG = false)
    {
        ColorMesh(level, mf);

        if (setBG)
        {
            Color newMin, newMax;
            ColorManager.GetBackgroundGradient(selectTrunkSkin, gameMainColor,out newMax, out newMin);
            gb.ReColor(selectTrunkSkin, gameMainColor, newMax, newMin);
        }
    }

    public void ColorMesh(int depth, MeshFilter mf)
    {
        ColorMesh(null, mf, gameMainColor);
    }

    /// <summary>
    /// The color applied is gameMainColor, except that trunk skins 13, 16 and 17 use the matching
    /// ColorManager colors. Reading Renderer.material gives each renderer its own material
    /// instance, so tinting one trunk leaves the others unchanged.
    /// </summary>
    public void ColorMesh(Transform tr, MeshFilter mf, Color color)
    {
        Color col = gameMainColor;

        switch (selectTrunkSkin)
        {
            case 13:
                col = clrm.ChristMasTrunkColor;
                break;
            case 16:
                col = clrm.ChristMasTrunkColor2;
                break;
            case 17:
                col = clrm.ChristMasTrunkColor3;
                break;
            default:
                break;
        }
        GameObject go = mf.gameObject;
        go.GetComponent<MeshRenderer>().material.SetColor("_Color", col);
    }

    Color Lerp4Repeat(Color a, Color b, Color c, Color d, float t)
    {
        t = Mathf.Abs(t);
        if (t < 0.33f)
        {
            return Color.Lerp(a, b, t / 0.33f);
        }
        else if (t < 0.66f)
        {
            return Color.Lerp(b, c, (t - 0.33f) / 0.33f);
        }
        else
        {
            return Color.Lerp(c, d, (t - 0.66f) / 0.33f);
        }
    }

    int GetRandHueOverLastHue(bool isFirst)
    {
        int val;
        if (isFirst)
        {
            val = UnityEngine.Random.Range(0, 360);
            lastHue = val;

            return val;
        }

        int diff;
        do
        {
            val = UnityEngine.Random.Range(0, 360);

            int nDiff, pDiff;

            nDiff = Mathf.Abs(lastHue - val);

            if (lastHue >= val)
            {
                pDiff = val + (360 - lastHue);
            }
            else
            {
                pDiff = lastHue + (360 - val);
            }

            diff = (nDiff <= pDiff) ? nDiff : pDiff;
        } while (diff < this.hueMinDist);

        return val;
    }

    private byte GetRandByte(int seed)
    {
        return (byte)((seed % 2 == 0) ? UnityEngine.Random.Range(10, 150) : UnityEngine.Random.Range(100, 250));
    }

    /// <summary>
    /// GameOver is delayed by 1.5 s through Invoke; Update checks IsInvoking("GameOver") to ignore
    /// taps during that delay. blockPanel stays up until GameOver hides it.
    /// </summary>
    public void FailGrow(bool isChaseSuccess)
    {
        em.ClearEnergy();
        blockPanel.SetActive(true);
        Bud.instance.GameOverAni(true);

        Invoke("GameOver", 1.5f);
        chaser.Reset(isChaseSuccess);

        if (!isChaseSuccess && selectBudSkin == 1 && level >= 0)
        {
            branchGrow.StartGrow(true);
        }

        AudioManager.instance.PlayFail();
    }

    /// <summary>
    /// The state switches to END first so the end panels appear. A tie does not count as a new
    /// best. Without a new best, the localized text is filled with the stored best score.
    /// </summary>
    private void GameOver()
    {
        gState = GameState.END;

        isBeatBest = score > bestScore;
        this.bestScoreIcon.SetActive(isBeatBest);
        bestScoreDesc = LanguageManager.instance.SetGameOverRateText(isBeatBest);

        if (isBeatBest)
        {
            bestScore = score;
            GPGSManager.instance.ReportLBScore(bestScore);
            UIManager.instance.confetti.SetActive(true);
        }
        else
        {
            bestScoreDesc = string.Format(bestScoreDesc, bestScore);
        }

        bestScoreText.text = bestScoreDesc;

        ShowCurrentGem(thisTryGemIncome);

        camTargetFocus.SizeChange(true, camDefaultSize);

        // purchase NoAd check
        purchase.RefreshNoAd();

        UIManager.instance.DoEndGameEvent(isBeatBest);

        // The combo is reported only when this run matched or set the all-time best and that best
        // is above zero.
        if (TotalBestCombo == crntBestCombo && crntBestCombo != 0)
        {
            GPGSManager.instance.ReportLBCombo(TotalBestCombo);
        }
        UIManager.instance.SetComboText(TotalBestCombo, crntBestCombo);

        for (int i = 0; i < spawnTrunks.Length; i++)
        {
            // On short runs, slots strictly between firstGroundIdx and the bottom index are
            // hidden. With 50 slots, firstGroundIdx 4 and 10 trunks added, the bottom index is 39,
            // so slots 5 to 38 hide and the rest show. On longer runs every slot shows.
            if (level < trunkPoolingSize - firstGroundIdx)
            {
                spawnTrunks[i].SetActive(!(firstGroundIdx < i && trunkSpawnBottomIdx > i));
            }
            else
            {
                spawnTrunks[i].SetActive(true);
            }
        }

        GameOverTrunkScaling();

        currentPigeon = GameObject.Instantiate(pigeonPrefab) as GameObject;
        // The pigeon spawns as many items as gems were earned in this run.
        currentPigeon.GetComponent<CllcHorizontalMover>().spawnCount = thisTryGemIncome;
        Color newMin, newMax;
        ColorManager.GetBackgroundGradient(selectTrunkSkin, gameMainColor, out newMax, out newMin);
        gb.GameOverColor(newMax, newMin);

        Bud.instance.ShowMarker(false);

        Save();
    }

    private void ShowCurrentGem(int cnt)
    {
        currentGemText.text = string.Format("+{0}", cnt);
        currentGemAnim.SetTrigger("Add");
    }

    /// <summary>
    /// Rebuilds the round from scratch: state, counters, camera, trunk ring, bud, branches,
    /// collectibles and pigeon. It then shows offers gated by tryCount. score = 0 clears the text
    /// without the "+n" animation.
    /// </summary>
    public void InitialiseScene()
    {
        gState = GameState.START;
        level = 0;
        score = 0;
        if (clrm == null)
        {
            clrm = FindObjectOfType<ColorManager>();
        }
        gameMainColor = clrm.GetMainColor(selectTrunkSkin);


        camTargetFocus.SizeChange(false, camDefaultSize);

        target.position = Vector3.zero;
        camTarget.transform.rotation = Quaternion.identity;
        targetRot = Quaternion.Euler(Vector3.zero);
        hrzntlVal = 0f;

        Transform trunkT = InitialiseSpanwTrunks();

        Bud.instance.GameOverAni(false);
        Bud.instance.InitBud();

        UIManager.instance.IntroAni();
        RefreshRandomSkin();

        AudioManager.instance.PlayIntro();

        branchGrow.Initialise(trunkT);
        if (branchGrow.fallingBranch != null)
        {
            branchGrow.fallingBranch.SetActive(false);
            branchGrow.fallingBranch = null;
        }

        UIManager.instance.confetti.SetActive(false);

        cllcm.ClearCollectible();

        if (currentPigeon != null)
        {
            Destroy(currentPigeon);
        }

        Bud.instance.ShowMarker(true);

        branchGrow.CheckDeco(selectTrunkSkin);
        bool isFreeAvailable = TimeManager.instance.CheckTodayFreeSkin();
        if ( tryCount > 3 && isFreeAvailable && UIManager.instance.canTryFreeSkin && skinm.CheckAnySkinAvailable() && Supersonic.Agent.isRewardedVideoAvailable())
        {
            UIManager.instance.ShowFreeTrial();
        }
        // The package ad appears on tries 6, 16, 26 and so on, while the package is not owned.
        int tryMod = tryCount % 10;
        if (tryMod == 6 && !packageCollect[0])
        {
            UIManager.instance.ShowPackageAD();
        }

        var isFirstRun = PlayerPrefs.HasKey("isFirstRun");
        if (isFirstRun && tryCount == 10)
        {
            PlayerPrefs.DeleteKey("isFirstRun");
        }

        // The gift panel is created once and kept until it is clicked. GetFirstGift sets
        // isTutorial, which stops it from being created again after a save.
        if (tryCount > 4 && !isTutorial && fGiftPanel == null)
        {
            fGiftPanel = GameObject.Instantiate(Resources.Load("Prefabs/StartBoostPanel"), transform.position, transform.rotation) as GameObject;
            fGiftPanel.transform.SetParent(UIManager.instance.mainAnim.transform);
            Button gBut = fGiftPanel.GetComponent<Button>();
            gBut.onClick.AddListener(GetFirstGift);
            RectTransform rt = fGiftPanel.GetComponent<RectTransform>();
            rt.localScale = Vector3.one;
            rt.localRotation = Quaternion.Euler(Vector3.zero);
            rt.sizeDelta = new Vector2(60f, 60f);
            rt.anchoredPosition = new Vector2(-5f, -100f);
        }
    }

    /// <summary>
    /// Passes skinm.skinPrice to the gem reward UI, removes the panel and saves at once, so the
    /// gift cannot be claimed again after a restart.
    /// </summary>
    private void GetFirstGift()
    {
        isTutorial = true;
        UIManager.instance.ShowGetGem(skinm.skinPrice);
        if (fGiftPanel != null)
        {
            Destroy(fGiftPanel);
        }
        Save();
    }

    /// <summary>
    /// Setting RUNTIME first applies the 60 fps and runtime panels before SetLevel places the
    /// camera target at the start height. Setting the combo to 0 through its setter hides the combo
    /// panel.
    /// </summary>
    public void GameStart()
    {
        gState = GameState.RUNTIME;

        camTarget.transform.position = Vector3.zero;

        SetLevel(false);
        thisTryGemIncome = 0;
        cleanHitCombo = 0;
        crntBestCombo = 0;
        tryCount++;
        chaser.StartChase();

        UIManager.instance.comboGO.SetActive(false);
        AudioManager.instance.PlayRuntime();
        AudioManager.instance.RefreshHitSounds(selectTrunkSkin);
    }

    /// <summary>
    /// Slot s stands for height -s modulo the ring size, so this index is the piece firstGroundIdx
    /// + 10 below the current level. With 50 slots, firstGroundIdx 4 and level 3, slot 11 is
    /// hidden.
    /// </summary>
    public void SetLevel(bool wasCleanHit = false)
    {
        vtr2 = camTarget.transform.position;
        vtr2.y = level;
        target.position = vtr2;

        int restoreIdx = (int)Mathf.Repeat((-level) + firstGroundIdx + 10, this.trunkPoolingSize);
        spawnTrunks[restoreIdx].SetActive(false);

        // A clean hit may have added two trunks, so the piece one step higher is hidden too.
        if (wasCleanHit)
        {
            //double exist
            restoreIdx = (int)Mathf.Repeat((-level) + firstGroundIdx + 9, this.trunkPoolingSize);
            spawnTrunks[restoreIdx].SetActive(false);
        }

        // At most one step per call: at level 30 with speed 120, the first call sets 140 and the
        // next sets 160.
        if (level >= 10 && Bud.instance.runtimeSpeed < 140)
        {
            Bud.instance.runtimeSpeed = 140f;
        }
        else if (level >= 25 && Bud.instance.runtimeSpeed < 160)
        {
            Bud.instance.runtimeSpeed = 160f;
        }
        else if (level >= 50 && Bud.instance.runtimeSpeed < 180)
        {
            Bud.instance.runtimeSpeed = 180f;
        }

        em.SetUpEnergy(wasCleanHit);
    }

    /// <summary>
    /// Lifts the camera 15 units above its default and moves the focus there, then builds the scene
    /// and applies the skin's background.
    /// </summary>
    void Intro()
    {
        vtr2 = Camera.main.transform.localPosition;
        vtr2.y = vtr2.y + 15;
        Camera.main.transform.localPosition = vtr2;
        camTargetFocus.Move(vtr2);

        InitialiseScene();

        bgPm.SetBgParticle(selectTrunkSkin);
        gb.GameStartColor();
    }

    /// <summary>
    /// Restores the camera defaults captured in Awake, rebuilds the scene, and returns to trunk
    /// skin 1 once a free trial is no longer running.
    /// </summary>
    public void Outro()
    {
        vtr2 = Camera.main.transform.localPosition;
        vtr2.y = camDefaultHeight;
        Camera.main.transform.localPosition = vtr2;
        Camera.main.orthographicSize = camDefaultSize;

        InitialiseScene();

        if (isInFreeTrySkin && !UIManager.instance.CheckFreeSkinOngoing())
        {
            isInFreeTrySkin = false;
            selectTrunkSkin = 1;
        }
    }

    /// <summary>
    /// Restores the camera, and rebuilds the scene only if the game is not already on the start
    /// screen.
    /// </summary>
    public void ToMainMenu()
    {
        vtr2 = Camera.main.transform.localPosition;
        vtr2.y = camDefaultHeight;
        Camera.main.transform.localPosition = vtr2;
        Camera.main.orthographicSize = camDefaultSize;

        if (gState != GameState.START)
        {
            InitialiseScene();
        }
    }

    /// <summary>
    /// Raycasts all event-system raycasters at the mouse position; any hit counts as being over UI.
    /// </summary>
    public bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Can only set the no-ad flag; it never clears it, and it saves right away.
    /// </summary>
    public void PurchaseNoAd()
    {
        bool b = purchase.CheckNoAd();
        // 구매이력 확인
        if (b)
        {
            isNoAdPurchased = true;
            UIManager.instance.noAdButton.SetActive(!noAdPurchased);
            Save();
        }
    }

    /// <summary>
    /// Replaces the flag with the current purchase check and updates the button, without saving.
    /// </summary>
    public void GetNoAd()
    {
        isNoAdPurchased = purchase.CheckNoAd();
        UIManager.instance.SetNoAdButton(noAdPurchased);
    }

    /// <summary>
    /// Only skins stored as 0 are rerolled, so each new round can show a different random skin.
    /// </summary>
    private void RefreshRandomSkin()
    {
        if (CheckSelectedRandomSkin(SkinType.TRUNK))
        {
            SetRandSkin(SkinType.TRUNK);
            bgPm.SetBgParticle(selectTrunkSkin);
            branchGrow.SetCurrentLeaves();
        }

        if (CheckSelectedRandomSkin(SkinType.BUD))
        {
            SetRandSkin(SkinType.BUD);
            Bud.instance.SetBud();
        }
    }

    private void SetRandSkin(SkinType skinT)
    {
        switch (skinT)
        {
            case SkinType.TRUNK:
                randTrunkSkin = GetRandSkin(SkinType.TRUNK);
                break;
            case SkinType.BUD:
                randBudSkin = GetRandSkin(SkinType.BUD);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Draws random indices from 1 to Count - 1 until it finds an owned one, so index 0 is never
    /// chosen. ValidateLoadedData marks index 1 as owned, which gives the loop an entry to land on.
    /// </summary>
    public int GetRandSkin(SkinType skinT)
    {
        int choice;
        bool chosenB;
            switch (skinT)
            {
                case SkinType.TRUNK:
                if (trunkCollect.Count < 1)
                {
                    ValidateLoadedData();
                }
                do
                {
                    choice = UnityEngine.Random.Range(1, trunkCollect.Count);
                    chosenB = trunkCollect[choice];
                } while (!chosenB);
                return choice;
                case SkinType.BUD:
                    if (budCollect.Count < 1)
                {
                    ValidateLoadedData();
                }
                do
                {
                    choice = UnityEngine.Random.Range(1, budCollect.Count);
                    chosenB = budCollect[choice];
                } while (!chosenB);
                return choice;
                default:
                    return -1;
            }
    }

    /// <summary>
    /// Reads the raw fields, because the public getters never return 0.
    /// </summary>
    public bool CheckSelectedRandomSkin(SkinType skinT)
    {
        switch (skinT)
        {
            case SkinType.TRUNK:
                return _selectTrunkSkin == 0;
            case SkinType.BUD:
                return _selectBudSkin == 0;
            default:
                return false;
        }
    }

    /// <summary>
    /// The snapshot written to playerInfo.dat. freeGiftTime holds DateTime.ToBinary as a decimal
    /// string.
    /// </summary>
    [System.Serializable]
    public class SaveData
    {
        public bool noAdPurchase;

        public int bestScore;
        public int gem;
        public int bestCombo;

        public int selectTrunkSkin;
        public int selectBudSkin;

        public bool isTutorial;

        public List<bool> trunkCollect;
        public List<bool> budCollect;
        public List<bool> collCollect;
        public List<bool> packageCollect;

        public string freeGiftTime;
    }

    /// <summary>
    /// Resolves only SaveData and List&lt;bool&gt;. Any other type name throws
    /// SerializationException, which Load treats as having no save.
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SaveData).FullName)
            {
                return typeof(SaveData);
            }
            if (typeName.StartsWith("System.Collections.Generic.List`1[[System.Boolean,"))
            {
                return typeof(List<bool>);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    /// <summary>
    /// Replaces playerInfo.dat under persistentDataPath with a full snapshot each time.
    /// </summary>
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat"); //you can call it anything you want
        SaveData data = SnapData();
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// The ownership lists are stored by reference. During a free trial the trunk skin keeps its
    /// default of 0, which LoadData reads back as a random selection.
    /// </summary>
    public SaveData SnapData()
    {
        SaveData data = new SaveData();

        data.bestScore = bestScore;
        data.gem = _gem;
        data.bestCombo = TotalBestCombo;

        data.trunkCollect = trunkCollect;
        data.budCollect = budCollect;
        data.collCollect = collCollect;
        data.packageCollect = packageCollect;

        if (!isInFreeTrySkin)
        {
            data.selectTrunkSkin = _selectTrunkSkin;
        }
        data.selectBudSkin = _selectBudSkin;

        data.noAdPurchase = isNoAdPurchased;
        data.isTutorial = isTutorial;

        data.freeGiftTime = freeGiftTimeStamp.ToBinary().ToString();

        return data;
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            SaveData data;
            // A corrupt or foreign file is read as no save; the stream is closed either way.
            try
            {
                data = (SaveData)bf.Deserialize(file);
            }
            catch (SerializationException)
            {
                ValidateLoadedData(true);
                return;
            }
            finally
            {
                file.Close();
            }

            LoadData(data);

            // After a successful load, the first-run flag is removed.
            if (PlayerPrefs.HasKey("isFirstRun"))
            {
                PlayerPrefs.DeleteKey("isFirstRun");
            }
        }
        else
        {
            // new 
            ValidateLoadedData(true);
        }
    }

    /// <summary>
    /// Skins are assigned through their setters, so particles, leaves and trunk scale are
    /// refreshed, and a 0 rolls a random skin. Gems are set on the field directly, so loading
    /// triggers no gem feedback.
    /// </summary>
    public void LoadData(SaveData data)
    {
        bestScore = data.bestScore;
        _gem = data.gem;
        TotalBestCombo = data.bestCombo;

        trunkCollect = data.trunkCollect;
        budCollect = data.budCollect;
        collCollect = data.collCollect;
        packageCollect = data.packageCollect;

        selectTrunkSkin = data.selectTrunkSkin;
        selectBudSkin = data.selectBudSkin;

        isNoAdPurchased = data.noAdPurchase;
        isTutorial = data.isTutorial;

        long temp = Convert.ToInt64(data.freeGiftTime);
        freeGiftTimeStamp = DateTime.FromBinary(temp);

        ValidateLoadedData();
    }

    /// <summary>
    /// Negative counters are raised to 0. A short, non-empty trunk or bud list is padded with
    /// unowned entries, while a null or empty one is rebuilt with indices 0 and 1 owned and the
    /// skin reset to 1. A saved list of 10 against 14 toggles gains indices 10 to 13 as false.
    /// </summary>
    void ValidateLoadedData(bool isInit = false)
    {
        if (_gem <= 0)
        {
            _gem = 0;
        }

        if (bestScore <= 0)
        {
            bestScore = 0;
        }
        
        if (TotalBestCombo <= 0)
        {
            TotalBestCombo = 0;
        }

        // collectible check
        if (trunkCollect == null || trunkCollect.Count < skinm.trunkSkinToggle.Length)
        {
            // count initialise
            if (trunkCollect != null && trunkCollect.Count != 0 && trunkCollect.Count < skinm.trunkSkinToggle.Length)
            {
                for (int i = trunkCollect.Count; i < skinm.trunkSkinToggle.Length; i++)
                {
                    trunkCollect.Add(i < 2);
                }
            }
            else
            {
                trunkCollect = new List<bool>();
                for (int i = 0; i < skinm.trunkSkinToggle.Length; i++)
                {
                    trunkCollect.Add(i < 2);
                }
                selectTrunkSkin = 1;
            }
        }

        if (budCollect == null || budCollect.Count < skinm.budSkinToggle.Length)
        {
            if (budCollect != null && budCollect.Count != 0 && budCollect.Count < skinm.budSkinToggle.Length)
            {
                for (int i = budCollect.Count; i < skinm.budSkinToggle.Length; i++)
                {
                    budCollect.Add(i < 2);
                }
            }
            else
            {
                budCollect = new List<bool>();
                for (int i = 0; i < skinm.budSkinToggle.Length; i++)
                {
                    budCollect.Add(i < 2);
                }
                selectBudSkin = 1;
            }
        }

        // Any size mismatch triggers this branch; a longer list falls to the rebuild branch and
        // becomes all false.
        if (collCollect == null || collCollect.Count != cllcm.prefabs.Length)
        {
            if (collCollect != null && collCollect.Count != 0 && collCollect.Count < cllcm.prefabs.Length)
            {
                for (int i = collCollect.Count; i < cllcm.prefabs.Length; i++)
                {
                    collCollect.Add(false);
                }
            }
            else
            {
                collCollect = new List<bool>();
                for (int i = 0; i < cllcm.prefabs.Length; i++)
                {
                    collCollect.Add(false);
                }
            }
        }

        if (packageCollect == null || packageCollect.Count < 1)
        {
            packageCollect = new List<bool>();
            for (int i = 0; i < 1; i++)
            {
                packageCollect.Add(false);
            }
        }

        // Only a fresh start, or an unreadable save, sets default skins, turns sound on and marks
        // the first run.
        if (isInit)
        {
            _selectTrunkSkin = 1;
        }
        if (isInit)
        {
            _selectBudSkin = 1;
        }

        if (isInit)
        {
            PlayerPrefs.SetInt("isSoundOn", 1);
        }
        if (isInit)
        {
            PlayerPrefs.SetInt("isFirstRun", 1);
        }
    }

    /// <summary>
    /// Marks every trunk and bud entry as owned; it neither saves nor changes gems.
    /// </summary>
    public void AddMoney()
    {
        for (int i = 0; i < trunkCollect.Count; i++)
        {
            trunkCollect[i] = true;
        }

        for (int i = 0; i < budCollect.Count; i++)
        {
            budCollect[i] = true;
        }
    }
}
