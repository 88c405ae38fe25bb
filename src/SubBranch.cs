/*
 * Grows a side branch over several frames and decorates it when growth ends. SubBranchBuilder
 * holds one planned child: its distance, position, rotation, a random side and a spawned flag.
 * StartGrow sizes the branch by depth and fetches the planned children from BranchGrow. SmoothGrow
 * then lengthens local z each frame, spawns children as their distance is reached, reparents the
 * branch to the trunk, and may add a leaf particle and a decoration.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SubBranchBuilder {
    public bool _isSpawned;
    public bool _isRightSide;
    public float _dist;
    public float _pos;
    public Vector2 _rot;

    public SubBranchBuilder(float dist, float pos, Vector2 rot) {
        _isSpawned = false;
        _isRightSide = Random.value < 0.5f ? true : false;
        _dist = dist;
        _pos = pos;
        _rot = rot;
    }
}

public class SubBranch : MonoBehaviour {

    public Transform orgParent;
    private float orgSizeFactor;//kind of thickness
    public BranchGrow bgrow;
    public Transform anchor;
    public Branch rootBranch;
    public int depth;
    public MeshFilter mf;
    private MeshFilter lodmf;

    private int subBCount;

    private SubBranchBuilder[] subs;
    private SubBranchBuilder tBranch;
    private GameObject sBranch;
    private GameObject leave;
    private int choiceIdx;

    private Vector3 sVtr;
    private SubBranch sBranchScript;

    private void Awake() {
        // StartGrow overwrites the scale, so the starting thickness is kept here for Initialise to
        // restore.
        orgSizeFactor = transform.localScale.x;

        mf = GetComponent<MeshFilter>();
        lodmf = transform.Find("lodMesh").GetComponent<MeshFilter>();
    }

    public void Initialise() {
        transform.localScale = new Vector3(orgSizeFactor, orgSizeFactor, 1.0f);
        bgrow = null;
    }

    public void Unparenting() {
        transform.SetParent(orgParent);
    }

    public void StartGrow(SubBranchBuilder sBB, Transform baseTrunk) {
        if(depth <= rootBranch.depthLimit) {
            // Branches deeper than the root's depthLimit fetch no planned children here.
            subs = bgrow.GetSubs(sBB._dist);
        }
        // Branches get thinner with depth: depth 2 gives x 0.4, y 0.40-0.42 and z 0.1, and
        // SmoothGrow then grows z.
        sVtr = new Vector3(0.8f / depth, 0.8f / depth + Random.Range(0, .02f), 0.2f / depth);
        transform.localScale = sVtr;

        StartCoroutine(SmoothGrow(sBB._dist, baseTrunk));
    }

    public IEnumerator SmoothGrow(float remainDist, Transform baseTrunk) {

        // Growth is scaled by deltaTime, so it keeps the same pace at any frame rate, and it stops
        // once local z passes the target distance.
        while(remainDist >= transform.localScale.z) {
            Vector3 vtr = transform.localScale;
            vtr.z += rootBranch.growSpeed * Time.deltaTime;
            transform.localScale = vtr;

            if(subs != null) {
                choiceIdx = bgrow.CheckSubs(subs, vtr.z);
                if(choiceIdx != -1) {
                    // The plan is flagged on the same array that CheckSubs reads on the next
                    // frame, before the child is grown.
                    subs[choiceIdx]._isSpawned = true;
                    bgrow.GrowSubBranch(gameObject, subs[choiceIdx], anchor.position, depth, rootBranch);
                }
            }
            yield return null;
        }

        transform.SetParent(baseTrunk);

        // The leaf chance rises with depth: 20% at depth 1, 60% at depth 3, and certain from depth
        // 5.
        if(Random.value < (0.2f*depth)) {
            leave = bgrow.GetPooledLeaves();
            ParticleSystem ps = leave.GetComponent<ParticleSystem>();

            Color tCol = rootBranch.branchColor;
            tCol.a = Random.Range(0.5f, 1.0f);

            // Skins 13, 16 and 17 force gray leaves; others use the branch colour with a random
            // alpha of 0.5-1.
            switch ( GameManager.instance.selectTrunkSkin) {
                case 13:
                ps.startColor = Color.white * Color.gray;
                    break;
                case 16:
                case 17:
                    ps.startColor = Color.gray;
                    break;
                default:
                    ps.startColor = tCol;
                    break;
            }

            leave.transform.position = anchor.position;
            leave.transform.SetParent(baseTrunk);
            leave.transform.localScale = Vector3.one;

            leave.transform.localRotation = Random.rotation;

            rootBranch.AddLeaves(leave);
        }

        GameObject deco = bgrow.GetCurrentDeco();
        if(deco != null) {
            float randThreshold = 0.0f;
            // A decoration appears for 6% of finished branches with skins 13 and 17 and 3%
            // otherwise; each is spun randomly about Y and registered with BranchGrow.
            switch (GameManager.instance.selectTrunkSkin) {
                case 13:
                case 17:
                    randThreshold = 0.06f;
                    break;
                default:
                    randThreshold = 0.03f;
                    break;
            }

            if (Random.value < randThreshold) {
                var decoInstance = Instantiate(deco, anchor.position, Quaternion.Euler(0, Random.Range(0, 360), 0)) as GameObject;
                bgrow.AddTempDecoList(decoInstance);
                decoInstance.transform.SetParent(baseTrunk);
            }
        }
    }

    /// <summary>
    /// Colours both the full mesh and the LOD mesh so they match at any distance.
    /// </summary>
    public void ColorMesh() {
        GameManager.instance.ColorMesh(transform, mf, rootBranch.branchColor);
        GameManager.instance.ColorMesh(transform, lodmf, rootBranch.branchColor);
    }
}
