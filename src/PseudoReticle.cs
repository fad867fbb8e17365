using UnityEngine;

/// <summary>
/// The gaze pointer's reticle. PseudoGazeInputModule tells it what the gaze is on: it grows while
/// the spot looked at can be clicked and goes back to its size when the gaze leaves. The two
/// switches are global: bEnableGaze turns the gaze input on and off, bEnableGazeClick the click by
/// resting the gaze.
/// </summary>
public class PseudoReticle : MonoBehaviour, IPseudoVRPointer
{
    public static bool bEnableGaze = true;
    public static bool bEnableGazeClick = true;

    // How far the gaze reaches: as far as the camera sees by default.
    public float maxDistance = 1000.0f;
    // How much the reticle grows on a spot that can be clicked.
    public float interactiveScale = 1.5f;

    private Vector3 m_NormalScale;

    void Awake()
    {
        m_NormalScale = transform.localScale;
    }

    public void OnInputModuleEnabled()
    {
    }

    public void OnInputModuleDisabled()
    {
    }

    public void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
                               Ray intersectionRay, bool isInteractive)
    {
        OnPointerHover(targetObject, intersectionPosition, intersectionRay, isInteractive);
    }

    public void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
                               Ray intersectionRay, bool isInteractive)
    {
        transform.localScale = isInteractive ? m_NormalScale * interactiveScale : m_NormalScale;
    }

    public void OnPointerExit(GameObject targetObject)
    {
        transform.localScale = m_NormalScale;
    }

    public void OnPointerClickDown()
    {
    }

    public void OnPointerClickUp()
    {
    }

    public float GetMaxPointerDistance()
    {
        return maxDistance;
    }

    public Transform GetPointerTransform()
    {
        return transform;
    }

    public void GetPointerRadius(out float innerRadius, out float outerRadius)
    {
        innerRadius = 0.0f;
        outerRadius = 0.0f;
    }
}
