using UnityEngine;

/// <summary>
/// On camTarget, the parent of the main camera: places the camera, zooms it out over the whole
/// tree at the game's end and shakes it on a fail.
/// </summary>
public class CamFocus : MonoBehaviour
{
    Camera cam;
    Vector3 shakeBase;
    int shakeCount;
    float shakeAmount;

    void Awake()
    {
        cam = GetComponentInChildren<Camera>();
    }

    public void Move(Vector3 position)
    {
        cam.transform.localPosition = position;
    }

    /// <summary>
    /// Zooming out makes the tree from the ground up to the current level fit; otherwise the
    /// camera returns to defaultSize.
    /// </summary>
    public void SizeChange(bool zoomOut, float defaultSize)
    {
        cam.orthographicSize = zoomOut ? Mathf.Max(defaultSize, GameManager.instance.level + 1) : defaultSize;
    }

    public void SetShaking(int count, float amount)
    {
        if (shakeCount == 0)
        {
            shakeBase = cam.transform.localPosition;
        }
        shakeCount = count;
        shakeAmount = amount;
    }

    void LateUpdate()
    {
        if (shakeCount > 0)
        {
            shakeCount--;
            cam.transform.localPosition = shakeCount > 0 ? shakeBase + (Vector3)(Random.insideUnitCircle * shakeAmount) : shakeBase;
        }
    }
}
