/*
 * Brightness slider panel. It hooks the drag and click callbacks of the nearest TeleportDrag at or
 * above the slider, including inactive ones, and sets the slider to the stored brightness when
 * enabled. It applies the slider value through the BrightnessPresenter above mBright when a drag
 * ends or on a click made outside a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BrightnessArea : Teleport {
    private const int m_ModalLayer = 11;
    public Slider m_Slider;
    public GameObject mBright;
    public UnityEvent m_EventEnable;
    public UnityEvent m_EventDisable;
    bool m_dragging;

    void Start() {
        TeleportDrag[] tds = m_Slider.GetComponentsInParent<TeleportDrag>(true);
        if (tds.Length > 0) {
            // Plain assignment replaces any handlers already set on that TeleportDrag.
            tds[0].eventHandleBeginDrag = OnBeginDrag;
            tds[0].eventHandleDrag = OnDrag;
            tds[0].eventHandleEndDrag = OnEndDrag;
            tds[0].eventHandleClick = OnHandleClick;
        }        
    }

    void OnEnable() {
        disabled(true);

        if (null == m_Slider) {
            return;
        }
        m_Slider.value = BrightnessPresenter.GetBrightnessValue();

        if (null != m_EventEnable) {
            m_EventEnable.Invoke();
        }
    }

    void OnDisable() {
        if (null != m_EventDisable) {
            m_EventDisable.Invoke();
        }
    }

    // Update is called once per frame
    void Update () {

	}

    public void OnFinish() {
        gameObject.SetActive(false);
    }

    void OnBeginDrag() {
        m_dragging = true;
    }

    void OnDrag() {
    }

    void OnEndDrag() {
        m_dragging = false;
        SetBrightness();
    }

    /// <summary>
    /// A click during a drag is ignored; the end of that drag applies the value instead.
    /// </summary>
    void OnHandleClick() {
        if(!m_dragging) {
            SetBrightness();
        }
    }

    void SetBrightness() {
        if (m_Slider && mBright) {
            BrightnessPresenter bp = mBright.GetComponentInParent<BrightnessPresenter>();
            if (bp) {
                bp.SetBrightnessValue(m_Slider.value);
            }
        }
    }
}
