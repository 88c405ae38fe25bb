/*
 * Keeps at most one background particle object under this transform, destroying the old one
 * whenever SetBgParticle is called.
 */
using UnityEngine;

public class BgParticleManager : MonoBehaviour
{
    public GameObject[] bgParticles;
    public GameObject instance;
    public Vector3 pos;
    public Vector3 rot;

    public void SetBgParticle(int idx)
    {
        if (instance != null)
        {
            Destroy(instance);
        }

        if (idx > 0)
        {
            // The index is one-based and 0 or less means no particles: idx 1 spawns
            // bgParticles[0], and the previous instance is already gone either way.
            idx -= 1; // local idx -> real idx
            if (bgParticles.Length > idx) // idx상 점검
            {
                instance = Instantiate(bgParticles[idx], Vector3.zero, bgParticles[idx].transform.rotation) as GameObject;
                instance.transform.SetParent(transform);
                instance.transform.localPosition = pos;
                instance.transform.localRotation = Quaternion.Euler(rot);
                instance.transform.localScale = Vector3.one;
            }
            else
            {
                Debug.LogError("should set bgParticles by trunkSkinSize");
            }
        }
    }
}
