/*
 * Computes a scale factor for each piece of a trunk from a profile picked by skin. TrunkScale maps
 * a skin to a row of TrunkScalePart segments, and unmapped skins use row 0. SetTrunkScaleParts
 * caches that row's total segment length. GetTrunkScaleFactor finds the segment holding a piece's
 * normalized position and interpolates between the segment's two scales. The cached sum is
 * refreshed only when the skin differs from the last one set.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndingTrunkSizer : MonoBehaviour {
    private int currentSelectedTrunkSkinIdx = 1;
    private float thisSkinTotalDistSum;
    private float thisPartDist;
    private float tDist;

    /// <summary>
    /// Maps a skin index to a row of jaggedArray_TrunkScale, so every value must stay within that
    /// array's five rows (0-4).
    /// </summary>
    private static Dictionary<int, int> TrunkScale = new Dictionary<int, int>() {
        {2,1},
        {3,1},
        {4,1},
        {5,3},
        {8,4},
        {10,1},
        {12,1},
        {13,2},
        {16,2},
        {17,2},
    };

    /// <summary>
    /// Segment lengths are relative and are divided by the row's sum at runtime, so a row need not
    /// total 1 (row 0 sums to 0.9, row 1 to 1.4, row 4 to 1.2).
    /// </summary>
    private static TrunkScalePart[][] jaggedArray_TrunkScale = new TrunkScalePart[][] {
        new TrunkScalePart[] {
            new TrunkScalePart(0.1f,0.1f,0.8f),
            new TrunkScalePart(0.8f,0.8f,1.5f)
        },
        new TrunkScalePart[] {
            new TrunkScalePart(0.1f,0.1f,0.8f),
            new TrunkScalePart(0.2f,0.8f,1.2f),
            new TrunkScalePart(0.4f,1.2f,1.6f),
            new TrunkScalePart(0.4f,1.6f,1.8f),
            new TrunkScalePart(0.2f,1.8f,1.7f),
            new TrunkScalePart(0.1f,1.7f,1.7f)
        },
        new TrunkScalePart[] {
            new TrunkScalePart(0.2f,0.2f,0.3f),
            new TrunkScalePart(0.2f,0.3f,0.5f),
            new TrunkScalePart(0.2f,0.5f,1.0f),
            new TrunkScalePart(0.2f,1.0f,1.4f),
            new TrunkScalePart(0.2f,1.4f,1.4f)
        },
        new TrunkScalePart[] {
            new TrunkScalePart(0.2f,0.1f,0.2f),
            new TrunkScalePart(0.2f,0.2f,0.4f),
            new TrunkScalePart(0.2f,0.4f,0.7f),
            new TrunkScalePart(0.2f,0.7f,1.2f),
            new TrunkScalePart(0.2f,1.2f,1.8f)
        },
        new TrunkScalePart[] {
            new TrunkScalePart(0.1f,0.8f,1.5f),
            new TrunkScalePart(0.2f,1.5f,1.5f),
            new TrunkScalePart(0.1f,1.5f,0.8f),
            new TrunkScalePart(0.4f,0.5f,0.5f),
            new TrunkScalePart(0.1f,0.8f,1.5f),
            new TrunkScalePart(0.2f,1.5f,1.5f),
            new TrunkScalePart(0.1f,1.5f,0.8f)
        }
    };

    public void SetTrunkScaleParts(int skinIdx) {
        currentSelectedTrunkSkinIdx = skinIdx;

        int idx = 0;
        if(!TrunkScale.TryGetValue(skinIdx, out idx)) {
            idx = 0;
        }
        thisSkinTotalDistSum = 0.0f;
        for(int i = 0; i < jaggedArray_TrunkScale[idx].Length; i++) {
            thisSkinTotalDistSum += jaggedArray_TrunkScale[idx][i].thisPartDistance;
        }
    }

    public float GetTrunkScaleFactor(int selectTrunkSkin, int thisTrunkIdx, int spawnedTrunkLength) {
        if(selectTrunkSkin != currentSelectedTrunkSkinIdx) {
            SetTrunkScaleParts(selectTrunkSkin);
        }

        // Gives 0 for the first piece; with a zero length and a positive index this is infinity,
        // so no boundary matches and the clamped Lerp returns the last segment's end scale.
        float thisDist = (float)thisTrunkIdx / spawnedTrunkLength;

        int idx = 0;
        if(!TrunkScale.TryGetValue(selectTrunkSkin, out idx)) {
            idx = 0;
        }
        int partIndexed = jaggedArray_TrunkScale[idx].Length - 1;
        tDist = 0f;
        thisPartDist = 0.0f;
        for(int i = 0; i < jaggedArray_TrunkScale[idx].Length; i++) {
            thisPartDist = jaggedArray_TrunkScale[idx][i].thisPartDistance;

            tDist += thisPartDist;
            float standardDist = tDist / thisSkinTotalDistSum;

            // The first segment whose cumulative boundary reaches the position wins, and on break
            // tDist holds that segment's end.
            if(thisDist <= standardDist) {
                partIndexed = i;
                break;
            }
        }

        float startRatio, endRatio;
        // Worked example for row 0 with thisDist 0.5. Part 1 matches (boundary 0.9/0.9), tDist
        // 0.9, t = (0.9 - 0.5 * 0.9) / 0.8 = 0.5625, and the result is Lerp(1.5, 0.8, 0.5625) = 1.106.
        float t = (tDist - thisDist * thisSkinTotalDistSum) / thisPartDist;

        startRatio = jaggedArray_TrunkScale[idx][partIndexed].startScale;
        endRatio = jaggedArray_TrunkScale[idx][partIndexed].endScale;

        // t is the share of the segment still ahead of the position, from 1 at its start to 0 at
        // its end, so the swapped arguments give startScale at the start and endScale at the end;
        // Mathf.Lerp clamps t to 0..1.
        return Mathf.Lerp(endRatio, startRatio, t);
    }
}
