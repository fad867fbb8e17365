using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The gaze input, on the "EventSystem" object. Each frame it casts a ray from the camera along its
/// forward; the object of the collider hit is the object looked at. Its IPseudoVRGazeResponder
/// components get OnGazeEnter when the gaze arrives, OnGazeStay every frame it stays and OnGazeExit
/// when it leaves, and the reticle gets the same as pointer enter, hover and exit. A click (the
/// trigger, or the gaze resting waitSeconds on a Teleport that says it can be clicked, once per
/// rest) goes to the responders as OnGazeTrigger and to the object as a pointer click. A disabled
/// Teleport takes none of it. With PseudoReticle.bEnableGaze off nothing is delivered.
/// </summary>
public class PseudoGazeInputModule : MonoBehaviour
{
    private static PseudoGazeInputModule s_Current;

    private GameObject m_GazeObject;
    private PseudoReticle m_Reticle;
    // Seconds the gaze has rested on a spot that can be clicked, and whether that rest has clicked.
    private float m_RestTime;
    private bool m_RestClicked;

    /// <summary>
    /// The object looked at, or null.
    /// </summary>
    public static GameObject GetCurrentGazeGameObject()
    {
        return s_Current ? s_Current.m_GazeObject : null;
    }

    /// <summary>
    /// How many objects the gaze is on: 1, or 0 when it is on nothing (ResetArea then offers to
    /// re-centre). A disabled control or a collider without responders is still something.
    /// </summary>
    public static int GetCurrentGazeCount()
    {
        return GetCurrentGazeGameObject() ? 1 : 0;
    }

    void OnEnable()
    {
        s_Current = this;
    }

    void Update()
    {
        if (!PseudoReticle.bEnableGaze)
        {
            return;
        }
        if (!m_Reticle)
        {
            m_Reticle = FindObjectOfType<PseudoReticle>();
        }
        GameObject cam = VRPresenter.Instance.GetCurCamera();
        Ray ray = new Ray(cam.transform.position, cam.transform.forward);
        RaycastHit hit;
        GameObject go = null;
        if (Physics.Raycast(ray, out hit, m_Reticle.GetMaxPointerDistance()))
        {
            go = hit.collider.gameObject;
        }

        // Compared by reference: a destroyed object reads as null but has still to be left.
        bool clickable = false;
        if (!ReferenceEquals(go, m_GazeObject))
        {
            GameObject old = m_GazeObject;
            // Set first, so an OnGazeExit already sees where the gaze went.
            m_GazeObject = go;
            m_RestTime = 0;
            // When the click hid or destroyed the object clicked, the gaze rests on: what takes its
            // place is not clicked by the same rest.
            m_RestClicked = m_RestClicked && !ReferenceEquals(old, null) && (!old || !old.activeInHierarchy);
            foreach (IPseudoVRGazeResponder responder in Responders(old))
            {
                responder.OnGazeExit();
            }
            if (old)
            {
                m_Reticle.OnPointerExit(old);
            }
            if (go)
            {
                foreach (IPseudoVRGazeResponder responder in Responders(go))
                {
                    clickable |= responder.OnGazeEnter();
                }
                m_Reticle.OnPointerEnter(go, hit.point, ray, clickable);
            }
        }
        else if (go)
        {
            foreach (IPseudoVRGazeResponder responder in Responders(go))
            {
                clickable |= responder.OnGazeStay(hit.point);
            }
            m_Reticle.OnPointerHover(go, hit.point, ray, clickable);
        }

        if (!go)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Click();
        }
        if (!clickable)
        {
            m_RestTime = 0;
            m_RestClicked = false;
            return;
        }
        m_RestTime += Time.deltaTime;
        Teleport teleport = go.GetComponent<Teleport>();
        if (PseudoReticle.bEnableGazeClick && !m_RestClicked && teleport && m_RestTime >= teleport.waitSeconds)
        {
            Click();
        }
    }

    private void Click()
    {
        if (IsDisabled(m_GazeObject))
        {
            return;
        }
        m_RestClicked = true;
        foreach (IPseudoVRGazeResponder responder in Responders(m_GazeObject))
        {
            responder.OnGazeTrigger();
        }
        ExecuteEvents.ExecuteHierarchy(m_GazeObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    private IPseudoVRGazeResponder[] Responders(GameObject go)
    {
        if (!go || IsDisabled(go))
        {
            return new IPseudoVRGazeResponder[0];
        }
        return go.GetComponents<IPseudoVRGazeResponder>();
    }

    private bool IsDisabled(GameObject go)
    {
        Teleport teleport = go.GetComponent<Teleport>();
        return teleport && teleport.get_disabled();
    }
}
