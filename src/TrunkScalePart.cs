/*
 * Plain data holder for one part's distance and its start and end scale.
 */
using UnityEngine;

class TrunkScalePart
{
    public float thisPartDistance;
    public float startScale;
    public float endScale;

    public TrunkScalePart(float partDistance, float sScale, float eScale)
    {
        thisPartDistance = partDistance;
        startScale = sScale;
        endScale = eScale;
    }
}
