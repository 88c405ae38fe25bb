/*
 * Drives one pooled branch: it grows along its local z scale toward a target length, spawns
 * sub-branches on the way, and then either falls as a physics body or attaches to a trunk.
 * BranchGrow assigns bgrow, calls Initialise and then StartGrow, and the SmoothGrow coroutine
 * calls back into bgrow.CheckSubs and bgrow.GrowSubBranch each frame. Sub-branches and leaves
 * registered through AddChild and AddLeaves are kept in lists, so ClearChild and Initialise can
 * deactivate them when the branch is recycled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Branch : MonoBehaviour
{   
    public BranchGrow bgrow;
    public Transform orgParent;
    public int depthLimit = 5;
    Transform anchor;
    MeshFilter mf;
    MeshFilter _lodmf;
    Vector3 vtr2;
    /// <summary>
    /// Starting x scale, captured in Awake; Initialise restores x and y to it, so repeated reuse
    /// never compounds scale changes.
    /// </summary>
    float orgSizeFactor;
    public float growSpeed;
    Rigidbody rbd;
    public int depth;
    SubBranchBuilder[] subs;
    List<SubBranch> subBChilds;
    int choiceIdx;
    public Transform baseTrunk;
    List<GameObject> leaveList;
    public Color branchColor;
    public GameObject deco;

    void Awake()
    {
        rbd = GetComponent<Rigidbody>();
        anchor = transform.Find("anchor");

        subBChilds = new List<SubBranch>();

        mf = GetComponent<MeshFilter>();
        _lodmf = transform.Find("lodMesh").GetComponent<MeshFilter>();

        orgSizeFactor = transform.localScale.x;
        leaveList = new List<GameObject>();
        
    }

    void Start()
    {
        // Reads bgrow, so bgrow must be assigned before Start runs; the int overload of
        // Random.Range excludes the maximum, so Count(1, 3) gives 1 or 2.
        depthLimit = UnityEngine.Random.Range(bgrow.subDepthLimit.minimum, bgrow.subDepthLimit.maximum);
    }


    public void Initialise()
    {
        //분기 초기화, 풀적용을 위해

        transform.localScale = new Vector3(orgSizeFactor, orgSizeFactor, 1f);
        rbd.useGravity = false;
        // Kinematic and gravity-free while growing; only a missed branch turns physics back on at
        // the end of SmoothGrow.
        rbd.isKinematic = true;
        bgrow = null;
        baseTrunk = null;
        ClearLeaves();
    }

    public void Unparenting()
    {
        transform.SetParent(orgParent);
    }

    public void AddChild(SubBranch sb)
    {
        subBChilds.Add(sb);
    }

    public void ClearChild()
    {
        // Each sub-branch is returned to its orgParent and reset before it is deactivated, so a
        // later reuse starts from a clean transform.
        for(int i = 0; i < subBChilds.Count; i++)
        {
            subBChilds[i].Unparenting();  
            subBChilds[i].Initialise();
            subBChilds[i].gameObject.SetActive(false);
        }
        subBChilds.Clear();
    }

    public void AddLeaves(GameObject go)
    {
        leaveList.Add(go);
    }

    public void SetLeavesScale(float trunkScaleF)
    {
        // Clamped so leaves never shrink below unit scale, e.g. 0.4 becomes 1 and 2.5 stays 2.5.
        if (trunkScaleF < 1f) trunkScaleF = 1f;
        Vector3 vtr = new Vector3(trunkScaleF, trunkScaleF, trunkScaleF);
        for(int i=0; i < leaveList.Count; i++)
        {
            // Unity reports destroyed objects as null, so entries removed elsewhere are skipped
            // instead of throwing.
            if(leaveList[i] != null)
            {
                leaveList[i].transform.localScale = vtr;
            }
        }
    }

    void ClearLeaves()
    {
        for(int i = 0; i < leaveList.Count; i++)
        {
            if(leaveList[i] != null)
            {
                // Deactivated rather than destroyed, because BranchGrow.GetPooledLeaves hands out
                // inactive entries again.
                leaveList[i].gameObject.SetActive(false);
            }
        }
        leaveList.Clear();
    }

    public void StartGrow(bool isHit, Vector3 hitPos, Transform bsTrunk)
    {
        float dist = (transform.position - hitPos).magnitude;
        // Target length is 55–60% of the distance to the hit point, e.g. 10 units gives a length
        // between 5.5 and 6.
        dist *= UnityEngine.Random.Range(0.55f, 0.6f);
        this.baseTrunk = bsTrunk;
        // Sub-branch positions are drawn against this shortened length, so they fall within the
        // grown branch.
        subs = bgrow.GetSubs(dist);
        StartCoroutine(SmoothGrow(dist, isHit, bsTrunk));
    }

    public IEnumerator SmoothGrow(float remainDist, bool isHit, Transform baseTrunk)
    {
        // Grows by growSpeed per second until the z scale passes the target; a target below the
        // starting z of 1 skips the loop entirely.
        while(remainDist >= transform.localScale.z)
        {
            vtr2 = transform.localScale;
            vtr2.z += growSpeed * Time.deltaTime;
            transform.localScale = vtr2;
            
            if (isHit)
            {
                // At most one sub-branch spawns per frame; marking it spawned before growing keeps
                // CheckSubs from returning it again.
                choiceIdx = bgrow.CheckSubs(subs, vtr2.z);
                if (choiceIdx != -1)
                {
                    subs[choiceIdx]._isSpawned = true;
                    bgrow.GrowSubBranch(gameObject, subs[choiceIdx], anchor.position, depth, this);
                }
            }

            yield return null;
        }

        if (!isHit)
        {
            rbd.isKinematic = false;
            rbd.useGravity = true;
            // Handed to BranchGrow so other code can find the branch that is now falling.
            bgrow.fallingBranch = rbd.gameObject;
        }
        else
        {
            // Parented to the trunk only after growth ends, then the anchor pose is copied so the
            // next growth can start from this tip.
            transform.SetParent(baseTrunk);
            bgrow.recentBranchPoint.position = anchor.position;
            bgrow.recentBranchPoint.rotation = anchor.rotation;
        }
    }


    public void ColorMesh()
    {
        ColorMesh(GameManager.instance.gameMainColor);
    }

    public void ColorMesh(Color clr)
    {
        // Both the main mesh and the LOD mesh get the same colour, so the branch does not change
        // colour when the LOD switches.
        GameManager.instance.ColorMesh(transform, mf, clr);
        GameManager.instance.ColorMesh(transform , _lodmf, clr);
    }

}
