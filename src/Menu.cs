/*
 * Drives a full-screen menu through its Animator: isOpen and getPresent read and write animator
 * bools, GetSkinAnim fires a trigger, and Update lets the CanvasGroup take input only while layer
 * 0 is outside the Idle state.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public bool isOpen {
        get { return _animator.GetBool("IsOpen"); }
        set { _animator.SetBool("IsOpen", value); }
    }

    public bool getPresent {
        get { return _animator.GetBool("GetPresent"); }
        set { _animator.SetBool("GetPresent", value); }
    }

    private void Awake() {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();

        var rectTransform = GetComponent<RectTransform>();

        // Always ensure the menu surface actually covers the whole screen.
        rectTransform.offsetMin = rectTransform.offsetMax = new Vector2(0, 0);
    }

    private void Update() {
        var currentState = _animator.GetCurrentAnimatorStateInfo(0);
        var closedStateReached = currentState.IsName("Idle");

        // Runs every frame, so input is cut as soon as the animator reaches Idle.
        _canvasGroup.blocksRaycasts = _canvasGroup.interactable = !closedStateReached;
    }

    public void GetSkinAnim() {
        _animator.SetTrigger("GetSkin");
    }
}
