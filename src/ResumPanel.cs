/*
 * Sets the global game state back to RUNTIME when OnEndAnim is invoked.
 */
using UnityEngine;

public class ResumPanel : MonoBehaviour {

    private void OnEndAnim() {
        GameManager.instance.gState = GameState.RUNTIME;
    }
}
