/*
 * Controls one trunk segment: its grow animation and spawn effect, its child Branch, its scaling
 * by level and its mesh colouring. Awake caches the trunk and LOD meshes and two scale pivots
 * (TrunkModel and ScaleBase). SetScaleBase turns the Animator off and writes scales directly.
 * OnEnable turns the Animator back on, and ResetTrunk restores the original scales when the
 * segment is reused.
 */
using UnityEngine;

public class Trunk : MonoBehaviour
{
    public Branch childBranch;

    private MeshRenderer mr;
    private MeshFilter mf;
    private MeshRenderer lodmr;
    private MeshFilter lodmf;

    private Vector3 orgScale;
    private Animator anim;
    private int choiceIdx;
    private GameObject tGo;
    private GameObject pooledGo;

    private Transform trunkScaleBase;
    private Transform branchScaleBase;

    private void Awake() {
        mr = transform.Find("TrunkModel/TrunkMesh").GetComponent<MeshRenderer>();
        mf = transform.Find("TrunkModel/TrunkMesh").GetComponent<MeshFilter>();

        lodmr = transform.Find("TrunkModel/lodMesh").GetComponent<MeshRenderer>();
        lodmf = transform.Find("TrunkModel/lodMesh").GetComponent<MeshFilter>();

        anim = GetComponent<Animator>();
        orgScale = transform.localScale;

        trunkScaleBase = transform.Find("TrunkModel").transform;
        branchScaleBase = transform.Find("ScaleBase").transform;
    }

    private void OnEnable() {
        anim.enabled = true;
    }

    private void OnDisable() {
        // Undoes SetRender(false) so a reused segment starts out visible.
        mr.enabled = true;
        lodmr.enabled = true;
    }

    public void SetChildBranch(Branch branch) {
        childBranch = branch;
    }

    public void GrowAnim(float time) {
        Invoke("DelayGrow", time);
    }

    private void DelayGrow() {
        anim.SetTrigger("Grow");

        // trunkEffectPools must line up index for index with trnkApprEffects, since one random
        // index picks both the effect and its pool.
        choiceIdx = Random.Range(0, GameManager.instance.trnkApprEffects.Length);
        tGo = GameManager.instance.trnkApprEffects[choiceIdx];

        pooledGo = GameManager.instance.trunkEffectPools[choiceIdx].GetPooledObject(tGo);
        pooledGo.SetActive(true);
        pooledGo.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.49f, transform.localPosition.z);
    }

    public void ResetTrunk() {
        if( childBranch != null) {
            childBranch.ClearChild();
            // The branch returns to its original parent before it is deactivated, so it does not
            // stay under this trunk when the segment is reused.
            childBranch.Unparenting();
            childBranch.Initialise();

            childBranch.gameObject.SetActive(false);
            childBranch = null;
        }

        transform.localScale = orgScale;
        trunkScaleBase.localScale = Vector3.one;
        branchScaleBase.localScale = Vector3.one;
    }

    public void SetRender(bool show) {
        mr.enabled = show;
    }

    public Transform GetScaleBase() {
        return branchScaleBase;
    }

    public void SetScaleBase(float scaleFactor) {
        anim.enabled = false;
        Vector3 vtr = Vector3.one;

        // The level is capped at the pool size P and compared with P/2, and the int cast truncates
        // toward zero. Example with P 40 and scaleFactor 1.2: level 10 gives compareValue -10,
        // ratio 0.5 and Lerp(1.2, 1, 0.5) = 1.1. Level 0 gives 1.0, level 30 gives ratio 1.5 and
        // 1.8, and level 40 gives 2.4.
        int poolingSize = GameManager.instance.trunkPoolingSize;
        float halfValue = poolingSize / 2.0f;
        int lvOrNum = GameManager.instance.level;
        if(lvOrNum > poolingSize) {
            lvOrNum = poolingSize;
        }

        int compareValue = (int)(lvOrNum - halfValue);
        float sizeFactor;
        if(compareValue < 1.0f) {
            float ratio = Mathf.Abs(compareValue) / halfValue;
            sizeFactor = Mathf.Lerp(scaleFactor, 1.0f, ratio);
        } else {
            float ratio = (Mathf.Abs(compareValue) / halfValue) + 1.0f;
            sizeFactor = ratio * scaleFactor;
        }

        // Only the capped level counts, so a pool size of 25 or less never thickens the trunk
        // model; x and z are capped at 1.5 while height stays 1.
        if(lvOrNum > 25) {
            float thickness = sizeFactor;

            if ( sizeFactor > 1.5f ) {
                thickness = 1.5f;
            }

            vtr = Vector3.one;
            vtr.x = thickness;
            vtr.z = thickness;
            trunkScaleBase.localScale = vtr;
        }

        Vector3 tVtr = new Vector3(sizeFactor, sizeFactor, sizeFactor);
        branchScaleBase.localScale = tVtr;

        if(childBranch != null) {
            childBranch.SetLeavesScale(sizeFactor);
        }
    }

    public void ColorMesh(bool setBG) {
        // Only the main mesh receives setBG; the LOD mesh always gets false.
        GameManager.instance.ColorMesh(transform, mf, setBG);
        GameManager.instance.ColorMesh(transform, lodmf, false);
    }
}
