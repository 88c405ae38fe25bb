// Stand-in for the Unity engine (UnityEngine): CanvasGroup, the input switches of a UI subtree;
// Selectable.IsInteractable honours interactable.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }
}
