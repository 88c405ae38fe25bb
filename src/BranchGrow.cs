/*
 * Turns each shot into a branch: it asks EnergyManager whether the marker hit, scores the hit
 * through GameManager, takes a branch from a pool, styles its material and starts its growth.
 * While a Branch grows it calls back into CheckSubs and GrowSubBranch, which place pooled
 * sub-branches using SubBranchBuilder data made by GetSubs. The class also owns a leaf pool that
 * is rebuilt for the selected trunk skin, and a temporary list of decoration objects. The field
 * baseTrunk carries over between shots: each hit replaces it with the trunk GameManager.Score
 * returns, and a game-over shot grows from whatever it last held.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BranchGrow : MonoBehaviour
{
    GameManager gm;
    EnergyManager em;

    public GameObject[] branchPrefab;
    public ObjectPool[] branchPools;
    Transform baseTrunk;
    GameObject branch;
    public Branch branchScript;
    public float growSpeed;
    public GameObject fallingBranch;
    Branch dfSkinBranch;

    public GameObject[] subBranchPrefab;
    public ObjectPool[] subBranchPools;
    public float subBranchFocus;

    public GameObject[] leavePrefabs;
    public ObjectPool[] leavePools;

    public Transform leavePoolTr;

    public Transform recentBranchPoint;

    public float cleanMatchMargin = 1f;
    public float branchBoundDist = 5f;

    /// <summary>
    /// Integer range used by Branch.Start for depthLimit; the maximum is exclusive.
    /// </summary>
    public Count subDepthLimit = new Count(1, 3);

    /// <summary>
    /// Integer range with an exclusive maximum, so the default (1, 2) always yields exactly one
    /// sub-branch.
    /// </summary>
    public Count subBranchCount = new Count(1, 2);
    /// <summary>
    /// Fractions of the branch length used to scale SubBranchBuilder values in GetSubs.
    /// </summary>
    public Degree subBranchDist = new Degree(0.3f, 0.8f);
    public Degree subBranchPos = new Degree(0.3f, 0.8f);

    public GameObject[] decoPrefabs;
    List<GameObject> tempDecoPool;
    List<GameObject> currentLeavesPool;

    int choiceIdx;
    Vector3 hitPos;
    Vector3 tVtr, sVtr;

    int subBCount;
    SubBranchBuilder[] subs;

    SubBranch sBranchScript;

    FixedJoint fJoint;

    void Start()
    {
        gm = GameManager.instance;
        em = gm.em;
        branchPools = gm.InitPools(branchPrefab, transform, gm.trunkPoolingSize);
        for (int i = 0; i < branchPools.Length; i++)
        {
            branchPools[i].willGlow = true;
        }
        // Sub-branch pools are sized twenty times the trunk pool size.
        subBranchPools = gm.InitPools(subBranchPrefab, transform, gm.trunkPoolingSize * 20);
        for (int i = 0; i < subBranchPools.Length; i++)
        {
            subBranchPools[i].willGlow = true;
        }

        // The list must exist before SetCurrentLeaves runs, because that method returns early when
        // the list is null.
        currentLeavesPool = new List<GameObject>();
        SetCurrentLeaves();
        tempDecoPool = new List<GameObject>();




    }


    public void Initialise(Transform firstBaseTrunk)
    {
        // Tears down the branch grown on the previous game over, together with its sub-branches,
        // before a new round starts from firstBaseTrunk.
        if (dfSkinBranch != null)
        {
            dfSkinBranch.ClearChild();
            dfSkinBranch.Unparenting();
            dfSkinBranch.Initialise();
            dfSkinBranch.gameObject.SetActive(false);
            dfSkinBranch = null;
        }

        baseTrunk = firstBaseTrunk;
    }

    public void StartGrow(bool isGameOver = false)
    {
        bool isCleanHit;
        bool isHit = false;
        int point;
        Vector3 markerPos = gm.marker.transform.position;

        gm.ShowShootEffect(markerPos.y + 0.01f);

        if (!isGameOver)
        {
            // CheckHit returns Vector3.zero to signal a miss, which the next test relies on.
            hitPos = em.CheckHit(cleanMatchMargin, out isCleanHit, out point);


            if (hitPos != Vector3.zero)
            {
                isHit = true;
            }
            else
            {
                isHit = false;
                hitPos
                    = markerPos.normalized
                    * UnityEngine.Random.Range(1f, branchBoundDist);
            }

            if (isHit)
            {
                // A hit reverses the bud's spin and makes the trunk returned by Score the base for
                // the next shot.
                Bud.instance.ChangeTurnTorque();

                baseTrunk = gm.Score(point, isCleanHit);

                AudioManager.instance.PlayHit(false);
            }
            else
            {
                gm.FailGrow(false);
            }

        }

        // The same index selects the prefab and its pool, so branchPrefab and branchPools must
        // stay the same length and order.
        choiceIdx = UnityEngine.Random.Range(0, branchPrefab.Length);
        GameObject bp = branchPrefab[choiceIdx];

        branch = branchPools[choiceIdx].GetPooledObject(bp);
        branch.transform.localPosition = baseTrunk.transform.position;
        if (isGameOver)
            branch.transform.rotation = Quaternion.Euler(new Vector3(270, 0, 0));
        else
            branch.transform.rotation = Bud.instance.gameObject.transform.rotation;

        branchScript = branch.GetComponent<Branch>();
        branchScript.Initialise();
        branchScript.bgrow = this;
        branchScript.branchColor = gm.gameMainColor;

        Trunk baseTrunkScript = baseTrunk.GetComponent<Trunk>();

        if (isGameOver)
        {
            // Accessing material gives this renderer its own material instance, so these settings
            // do not change other branches.
            Material bmat = branch.GetComponent<MeshRenderer>().material;
            bmat.SetVector("_LightPosition", new Vector4(1f, 1f, 1f, 0f));
            bmat.SetFloat("_Mod1", 3);
            bmat.SetFloat("_Mod2", 1);
            bmat.SetFloat("_LightOnTop", 0.5f);

            // The game-over branch is twice as thick, starts half a unit above the trunk and aims
            // 4 units up, giving a target length of about 2.2–2.4 after Branch.StartGrow shortens
            // it.
            tVtr = Vector3.one;
            tVtr.x = tVtr.y = 2f;
            branch.transform.localScale = tVtr;
            branch.transform.localPosition = baseTrunk.transform.position + Vector3.up / 2;

            hitPos = Vector3.up * 4 + branch.transform.position;
            // Remembered so Initialise can recycle this branch and its sub-branches when the next
            // round starts.
            dfSkinBranch = branchScript;
            branchScript.StartGrow(true, hitPos, baseTrunkScript.GetScaleBase());
        }
        else
        {
            Material bmat = branch.GetComponent<MeshRenderer>().material;
            bmat.SetVector("_LightPosition", new Vector4(0.01f, 0.01f, 0.01f,0f));
            bmat.SetFloat("_Mod1", 0);
            bmat.SetFloat("_Mod2", 0);
            bmat.SetFloat("_LightOnTop", 1f);
            
            if (isHit)
            {
                // Only hit branches are registered on the trunk; missed ones fall and are not
                // attached.
                baseTrunkScript.SetChildBranch(branchScript);
            }
            else
            {
                // A missed branch aims at the marker, so its length comes from the distance to the
                // marker.
                hitPos = markerPos;
            }

            branchScript.StartGrow(isHit, hitPos, baseTrunkScript.GetScaleBase());
        }

        // Color
        branchScript.ColorMesh(gm.gameMainColor);

        if (isHit)
        {
            Bud.instance.TriggerAniLeaf("Shoot");
        }
    }

    

    public int CheckSubs(SubBranchBuilder[] subs, float dist)
    {
        // Returns the first unspawned entry whose position is within the current length dist, or
        // -1 if none, including for an empty array.
        for(int i = 0; i < subs.Length; i++)
        {
            if (subs[i]._isSpawned) continue;
            if(subs[i]._pos <= dist)
            {
                return i;
            }
        }
        return -1;
    }

    public SubBranchBuilder[] GetSubs(float branchDist)
    {
        subBCount = UnityEngine.Random.Range(subBranchCount.minimum, subBranchCount.maximum);
        // A new array is built on each call, so every Branch keeps its own spawn flags.
        subs = new SubBranchBuilder[subBCount];
        for(int i = 0; i < subBCount; i++)
        {
            // Both distance values are fractions of branchDist, and the last argument is a random
            // direction inside the unit circle, later read back as _rot.
            subs[i] = new SubBranchBuilder(
                branchDist * UnityEngine.Random.Range(subBranchDist.minimum, subBranchDist.maximum),
                branchDist * UnityEngine.Random.Range(subBranchPos.minimum, subBranchPos.maximum),
                UnityEngine.Random.insideUnitCircle
                );
        }

        return subs;
    }

    public void GrowSubBranch(GameObject branchGo, SubBranchBuilder sb, Vector3 growPos, int depth, Branch rootBranch)
    {
        choiceIdx = UnityEngine.Random.Range(0, subBranchPrefab.Length);
        GameObject sbp = subBranchPrefab[choiceIdx];

        GameObject subB = subBranchPools[choiceIdx].GetPooledObject(sbp);
        subB.transform.position = growPos;

        // The random 2D direction lies in the xz plane and is biased toward the parent's forward
        // by subBranchFocus; e.g. rot (0.5, -0.2), forward (0, 0, 1) and focus 2 give a look
        // direction of (0.5, 0, 1.8).
        tVtr = new Vector3(sb._rot.x, 0, sb._rot.y);
        sVtr = tVtr + (branchGo.transform.forward * subBranchFocus);
        subB.transform.rotation = Quaternion.LookRotation(sVtr);

        sBranchScript = subB.GetComponent<SubBranch>();

        sBranchScript.bgrow = this;
        // Each sub-branch is one level deeper than the branch that spawned it.
        sBranchScript.depth = depth + 1;
        sBranchScript.rootBranch = rootBranch;

        sBranchScript.ColorMesh();

        // Registering on the root branch lets Branch.ClearChild recycle this sub-branch later.
        sBranchScript.rootBranch.AddChild(sBranchScript);

        sBranchScript.StartGrow(sb, rootBranch.baseTrunk);
    }

    public void CheckDeco(int skinNum)
    {
        // Destroys every collected decoration object and empties the list.
        if(tempDecoPool.Count > 0)
        {
            for(int i = 0; i < tempDecoPool.Count; i++)
            {
                Destroy(tempDecoPool[i]);
            }
            tempDecoPool.Clear();
        }
    }

    public GameObject GetCurrentDeco()
    {
        // Decorations are indexed directly by selectTrunkSkin, so the array length must match the
        // skin toggles; on a mismatch it logs and returns null.
        if (decoPrefabs.Length != gm.skinm.trunkSkinToggle.Length)
        {
            Debug.LogError("decoPrefabs must have same size with trunk skins(including rand, and default - thus + 2)");
            return null;
        }
        return decoPrefabs[gm.selectTrunkSkin];
    }

    public void AddTempDecoList(GameObject go)
    {
        tempDecoPool.Add(go);
    }

    public void ScaleDeco()
    {
        if(tempDecoPool.Count > 0)
        {
            for (int i = 0; i < tempDecoPool.Count; i++)
            {
                // Detaching first lets Vector3.one mean unit world size, no longer scaled by the
                // former parent.
                tempDecoPool[i].transform.parent = null;
                tempDecoPool[i].transform.localScale = Vector3.one;
            }
        }
    }

    public void SetCurrentLeaves()
    {
        if (currentLeavesPool == null) return;

        if (currentLeavesPool.Count > 0)
        {
            for (int i = 0; i < currentLeavesPool.Count; i++)
            {
                Destroy(currentLeavesPool[i]);
            }
            currentLeavesPool.Clear();
        }

        currentLeavesPool = new List<GameObject>();

        // Leaf prefabs are indexed from selectTrunkSkin minus one, so trunk skin numbers start at
        // 1 relative to this array.
        int currentSkinNum = gm.selectTrunkSkin-1;
        // Prebuilds trunkPoolingSize × 10 inactive leaves for the selected skin, after destroying
        // the old skin's leaves.
        for (int i = 0; i < gm.trunkPoolingSize * 10; i++)
        {
            GameObject goParticle = Instantiate(leavePrefabs[currentSkinNum], transform.position, transform.rotation) as GameObject;
            goParticle.transform.SetParent(leavePoolTr);
            goParticle.SetActive(false);

            currentLeavesPool.Add(goParticle);
        }
    }

    public GameObject GetPooledLeaves()
    {
        // Hands out the first inactive leaf after activating it; when all leaves are in use, a new
        // one is instantiated and added, so the pool grows as needed.
        for(int i = 0; i < currentLeavesPool.Count; i++)
        {
            if(!currentLeavesPool[i].activeSelf)
            {
                currentLeavesPool[i].SetActive(true);
                return currentLeavesPool[i];
            }
        }

        int currentSkinNum = gm.selectTrunkSkin-1;
        GameObject go = Instantiate(leavePrefabs[currentSkinNum], transform.position, transform.rotation) as GameObject;
        go.transform.SetParent(leavePoolTr);

        currentLeavesPool.Add(go);
        return go;
    }

}
