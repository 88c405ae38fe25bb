/*
 * Controls the central bud: a singleton that spins about the y axis while play is active and
 * reverses direction each time ChangeTurnTorque runs on a hit. It also counts down to idle leaf
 * flaps, shows or hides the marker renderers, and instantiates the selected bud skin, which stays
 * hidden until GameOverAni reveals it with a bloom animation. Start calls SetBud before InitBud,
 * and both reset state that BranchGrow reads through Bud.instance, such as the rotation that new
 * branches copy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bud : MonoBehaviour
{
    #region Variables

    GameManager gm;

    public static Bud instance = null;

    GameObject currentBud;
    public GameObject[] buds;
    public AnimatorOverrideController[] budsAniCons;
    Animator anim;

    GameObject budCarpet;

    public float markerSpinSpeed = 120f;

    GameObject leafGO;
    Animator leafAnim;
    public float leafIdleFlapTimeMin = 0.5f;
    public float leafIdleFlapTimeRange;
    public float leafIdleFlapLeft;
    public GameObject leafDisappearEffect;
    Vector3 tPos;

    public float runtimeSpeed;
    int lvMulti;
    public bool isCWTurn;
    private MeshRenderer markerMeshRenderer;
    private TrailRenderer markerTrailRenderer;
    private SpriteRenderer undercircleRenderer;

    #endregion

    #region Functions

    //Awake is always called before any Start functions
    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);

        budCarpet = transform.Find("BudCarpet").gameObject;

        leafGO = transform.Find("Leaf").gameObject;
        leafAnim = leafGO.GetComponent<Animator>();

        markerMeshRenderer = transform.Find("Marker").GetComponent<MeshRenderer>();
        markerTrailRenderer = transform.Find("Marker").GetComponent<TrailRenderer>();
        undercircleRenderer = transform.Find("UnderCircle").GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        gm = GameManager.instance;

        SetBud();
        InitBud();
    }

    public void InitBud()
    {
        isCWTurn = true;
        // Spin speed is reset to the configured value at each init; runtimeSpeed is public, so
        // other code may change it during a round.
        runtimeSpeed = markerSpinSpeed;
        transform.rotation = Quaternion.identity;
        leafIdleFlapLeft = leafIdleFlapTimeMin;
    }

    void Update()
    {
        // Relies on the GameState enum ordering, so every state declared before FAIL counts as
        // live.
        if (gm.gState < GameState.FAIL)
        {
            bool isGamePlay = !gm.blockPanel.activeSelf;

            //Leaf
            leafIdleFlapLeft -= Time.deltaTime;
            if (leafIdleFlapLeft < 0)
            {
                TriggerAniLeaf("SmallMove");
                // The next flap is scheduled from the minimum plus a random extra, e.g. min 0.5
                // and range 1 give 0.5–1.5 seconds.
                leafIdleFlapLeft = leafIdleFlapTimeMin + Random.Range(0f, leafIdleFlapTimeRange);
            }
            if (isGamePlay)
            {
                // The y angle is read back from the current rotation and advanced by speed times
                // frame time, so rotation is frame-rate independent.
                Vector3 bEulers = transform.rotation.eulerAngles;
                if (isCWTurn)
                {
                    bEulers.y += runtimeSpeed * Time.deltaTime;
                }
                else
                {
                    bEulers.y -= runtimeSpeed * Time.deltaTime;
                }
                transform.rotation = Quaternion.Euler(bEulers);
            }
        }
    }

    public void ChangeTurnTorque()
    {
        // The leaf animation plays for the current direction before the flag flips.
        if (isCWTurn)
        {
            TriggerAniLeaf("Right");
        }
        else
        {
            TriggerAniLeaf("Left");
        }

        isCWTurn = !isCWTurn;
    }

    public void ShowMarker(bool isShow)
    {
        markerMeshRenderer.enabled = isShow;
        markerTrailRenderer.enabled = isShow;
        undercircleRenderer.enabled = isShow;
    }


    public void GameOverAni(bool isGameOver)
    {
        // The bud model appears and the carpet hides on game over; passing false reverses both.
        currentBud.SetActive(isGameOver);

        budCarpet.SetActive(!isGameOver);

        if(isGameOver)
        {
            // Skins without an Animator leave anim null, so the bloom flag is set only when one
            // exists.
            if ((anim) != null) // in Bloom skin, anim.runtimeAnimatorController is null
            {
                anim.SetBool("Bloom", isGameOver);
            }

            Instantiate(leafDisappearEffect, leafGO.transform.position + new Vector3(0f, 0.5f, 0f), leafGO.transform.rotation);
        }

        leafAnim.SetBool("Bloom", isGameOver);

        // Only the bloom bud skin turns to face the main camera.
        if(gm.selectBudSkin == (int)SkinManager.BudSkin.SKIN8_BLOOM)
        {
            transform.LookAt(Camera.main.transform);
        }
    }

    public void TriggerAniLeaf(string name)
    {
        leafAnim.SetTrigger(name);
    }

    public void SetBud()
    {
        if (currentBud != null)
        {
            Destroy(currentBud);
        }

        tPos = transform.position;
        tPos.y += 0.5f;

        // Bud skins are numbered from 1, so the prefab and controller arrays are indexed from
        // selectBudSkin minus one.
        int currentSkinNum = GameManager.instance.selectBudSkin - 1;
        currentBud = Instantiate(buds[currentSkinNum], tPos, transform.rotation) as GameObject;
        currentBud.transform.SetParent(transform);

        anim = currentBud.GetComponent<Animator>();

        if ((currentBud.GetComponent<Animator>()) != null) // in Bloom skin, anim.runtimeAnimatorController is null
        {
            // The override controller is applied only when the skin has an Animator.
            anim.runtimeAnimatorController = budsAniCons[currentSkinNum];
        }

        // The new skin starts hidden until GameOverAni(true) shows it.
        currentBud.SetActive(false);
    }

    #endregion
}
