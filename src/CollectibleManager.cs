/*
 * Rolls for a collectible at each check, draws a prefab of the rolled rarity that fits the
 * selected skins and the level, spawns it at a spot chosen by its type, and reports it to
 * achievements, the UI and audio. Awake sorts the prefabs into rarity lists and stamps each one
 * with its prefab index, which links a draw back to prefabs and to the skin manager's arrays.
 * Spawned objects are tracked so ClearCollectible can destroy them; gm is set only in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectibleManager : MonoBehaviour
{
    GameManager gm;

    public Transform trunkBackTr;

    int collectibleSize;

    /// <summary>
    /// Level used by the draw's min/max check, overwritten by each CheckCollecting call.
    /// </summary>
    int lv;
    int trunkSkin;
    int budSkin;
    public float collectRate;

    public Collectible[] collectibles;
    List<Collectible> collectibles_NORMAL;
    List<Collectible> collectibles_RARE;
    List<Collectible> collectibles_LEGEND;

    public GameObject[] prefabs;
    GameObject cCllcPrefab;
    Collectible cCllct;

    /// <summary>
    /// Every collectible spawned here or registered through AddSceneCollectible, so
    /// ClearCollectible can destroy them together.
    /// </summary>
    List<GameObject> cllcInScene;

    Vector3 tVtr;

    void Awake()
    {
        cllcInScene = new List<GameObject>();

        collectibles_NORMAL = new List<Collectible>() { };
        collectibles_RARE = new List<Collectible>() { };
        collectibles_LEGEND = new List<Collectible>() { };

        collectibleSize = prefabs.Length;
        collectibles = new Collectible[collectibleSize];
        for (int i = 0; i < collectibleSize; ++i)
        {
            // Components are read from the prefab assets, so the id written below lives on the
            // prefabs and maps every rarity list entry back to its index in prefabs.
            collectibles[i] = prefabs[i].GetComponent<Collectible>();

            // A collectible whose rarity is none of the three stays in collectibles but is never
            // drawn.
            switch (collectibles[i].cRarity)
            {
                case CollectibleRarity.NORMAL:
                    collectibles_NORMAL.Add(collectibles[i]);
                    break;
                case CollectibleRarity.RARE:
                    collectibles_RARE.Add(collectibles[i]);
                    break;
                case CollectibleRarity.LEGEND:
                    collectibles_LEGEND.Add(collectibles[i]);
                    break;
                default:
                    break;
            }

            collectibles[i].id = i;
        }
    }

    void Start()
    {
       gm = GameManager.instance;
    }

    public void InitRecord()
    {
    }

    public void CheckCollecting(int lv)
    {
        // The draw takes the milestone's level: Score checks it before the level goes up.
        this.lv = lv;
        // 0 ~ 0.5 : 없음, 0.5 ~ 0.8 : normal, 0.8 ~ 0.95 : rare, 0.95 ~ 1.0 : legend
        float score = Random.value;
        CollectibleRarity cRare = CollectibleRarity.NONE;
        // Bounds are strict: a roll of exactly 0.5 gives nothing, while 0.9 gives RARE.
        if (score > 0.95f)
        {
           cRare = CollectibleRarity.LEGEND;
        }
        else if (score > 0.8f)
        {
           cRare = CollectibleRarity.RARE;
        }
        else if (score > 0.5f)
        {
           cRare = CollectibleRarity.NORMAL;
        }

        if (cRare != CollectibleRarity.NONE)
        {
            int randomIdx = GetRandomCllcPrefabIdxByRarity(cRare);
            cCllct = collectibles[randomIdx];
            Transform tr = GetSpawnPos(cCllct);
   
            cCllcPrefab = Instantiate(prefabs[randomIdx], tr.position, tr.rotation) as GameObject;
            // Camera collectibles follow the camera and trunk ones follow trunkRoot; other types
            // stay unparented at the spawn position.
            if (cCllct.cType == CollectibleType.CAM_HORIZONTAL)
            {
                cCllcPrefab.transform.SetParent(Camera.main.transform);
            }
            else if (cCllct.cType == CollectibleType.TRUNK_VERTICAL)
            {
                cCllcPrefab.transform.SetParent(gm.trunkRoot);
                // The local position is copied from trunkBackTr, so it is read relative to
                // trunkRoot instead of trunkBackTr's own parent.
                cCllcPrefab.transform.localPosition = tr.localPosition;
                cCllcPrefab.transform.rotation = tr.rotation;
            }
            else if (cCllct.cType == CollectibleType.TRUNK_FLY)
            {
                // SetParent keeps the world position from Instantiate here; only the rotation is
                // reapplied.
                cCllcPrefab.transform.SetParent(gm.trunkRoot);
                cCllcPrefab.transform.rotation = tr.rotation;
            }
            cllcInScene.Add(cCllcPrefab);
            // Achievement ids sit 11 above the prefab index, so prefab 2 reports achievement 13.
            int achievementId = 11 + randomIdx;
            GPGSManager.instance.DoAchievement(achievementId);

            // The image array is indexed by prefab index and the rarity array by the enum's
            // integer value.
            UIManager.instance.ShowCollectibleGet(randomIdx, cCllct.cllcName, gm.skinm.collectibleImage[randomIdx], gm.skinm.collectibleRarity[(int)cCllct.cRarity]);

            AudioManager.instance.PlayCollectible();
        }
    }

    Transform GetSpawnPos(Collectible c)
    {
        // Types with no case below spawn at this manager's own transform.
        Transform tr = transform;

        switch (c.cType)
        {
            case CollectibleType.BRANCH_FLY:
                // Returns the branch point transform itself, so the collectible appears at the
                // most recent branch point.
                tr = gm.branchGrow.recentBranchPoint;
                break;
            case CollectibleType.CAM_HORIZONTAL:
                tr = Camera.main.transform;
                break;
            case CollectibleType.TRUNK_VERTICAL:
            case CollectibleType.TRUNK_FLY:
                // trunkBackTr is moved in place and returned, so every trunk spawn reuses and
                // overwrites this one shared transform.
                tr =trunkBackTr;
                // Places the point 0.6 units from its parent's origin, opposite the marker's world
                // direction, then sets its height to level minus one; a marker at (3, 0, 4) with
                // level 5 gives (-0.36, 4, -0.48).
                tr.localPosition = ((gm.marker.transform.position.normalized * -0.6f));
                tVtr = tr.localPosition;
                tVtr.y = gm.level - 1;
                tr.localPosition = tVtr;
                tr.localRotation = gm.marker.transform.rotation;
                break;
            default:
                break;
        }


        return tr;
    }


    public void AddSceneCollectible(GameObject go)
    {
        cllcInScene.Add(go);
    }

    public void ClearCollectible()
    {
        for (int i = 0; i < cllcInScene.Count; ++i)
        {
            Destroy(cllcInScene[i].gameObject);
        }

        // Clearing drops the references to destroyed objects so later spawns start from an empty
        // list.
        cllcInScene.Clear();
    }

    int GetRandomCllcPrefabIdxByRarity(CollectibleRarity cllcRare)
    {
        int count, randomIdx, resultIdx;
        bool rejected;

        // Each rarity case keeps drawing a random member of its list until one passes three
        // checks: its bud skin term is None or the selected bud skin, its trunk skin term is None
        // or the selected trunk skin, and lv lies within minLv to maxLv inclusive.
        switch (cllcRare)
        {
            case CollectibleRarity.NORMAL:
                count = collectibles_NORMAL.Count;
                do
                {
                    randomIdx = Random.Range(0, count);
                    var c = collectibles_NORMAL[randomIdx];

                    rejected = false;

                    if (c.budSkinTerms != CollectibleTerms.None && gm.selectBudSkin != c.budSkinTerms) { rejected = true; }
                    if (c.trunkSkinTerms != CollectibleTerms.None && gm.selectTrunkSkin != c.trunkSkinTerms) { rejected = true; }
                    if (collectibles_NORMAL[randomIdx].minLv > lv || collectibles_NORMAL[randomIdx].maxLv < lv) { rejected = true; }


                } while (rejected);
                // The list position is turned back into a prefab index through the id set in
                // Awake.
                resultIdx = collectibles_NORMAL[randomIdx].id;
                break;
            case CollectibleRarity.RARE:
                count = collectibles_RARE.Count;
                do
                {
                    randomIdx = Random.Range(0, count);
                    var c = collectibles_RARE[randomIdx];

                    rejected = false;

                    if (c.budSkinTerms != CollectibleTerms.None && gm.selectBudSkin != c.budSkinTerms) { rejected = true; }
                    if (c.trunkSkinTerms != CollectibleTerms.None && gm.selectTrunkSkin != c.trunkSkinTerms) { rejected = true; }
                    if (collectibles_RARE[randomIdx].minLv > lv || collectibles_RARE[randomIdx].maxLv < lv) { rejected = true; }


                } while (rejected);
                resultIdx = collectibles_RARE[randomIdx].id;
                break;
            case CollectibleRarity.LEGEND:
                count = collectibles_LEGEND.Count;
                do
                {
                    randomIdx = Random.Range(0, count);
                    var c = collectibles_LEGEND[randomIdx];
                   
                    rejected = false;

                    if (c.budSkinTerms != CollectibleTerms.None && gm.selectBudSkin != c.budSkinTerms) { rejected = true; }
                    if (c.trunkSkinTerms != CollectibleTerms.None && gm.selectTrunkSkin != c.trunkSkinTerms) { rejected = true; }
                    if (collectibles_LEGEND[randomIdx].minLv > lv || collectibles_LEGEND[randomIdx].maxLv < lv) { rejected = true; }


                } while (rejected);
                resultIdx = collectibles_LEGEND[randomIdx].id;
                break;
            default:
                count = 1;
                randomIdx = 0;
                resultIdx = 0;
                // 주의!
                break;
        }

        return resultIdx;
    }
}
