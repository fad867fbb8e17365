/*
 * Gaze handling for a volume button and its slider, built on TeleportDrag. OnGazeStay measures the
 * angle between the camera's forward direction and each object. It keeps m_status as 0 for
 * neither, 1 for the button or 2 for the slider, and points m_EventObject at the current target so
 * that Click runs the button or drag action. ShowVolume toggles the slider's fade, and leaving the
 * area closes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class VolumeAreaTeleport : TeleportDrag
{
    private GameObject m_Camera;
    
    public GameObject m_VolumeBtn;
    public GameObject m_Slider;

    public UnityEvent m_ShowReticleCanvas = null;
    public UnityEvent m_HideReticleCanvas = null;

    private Animator m_VolumeAnimator;
    private BtnColorCtrl m_SliderCtrl;
    
    private bool m_showVolume = false;
    private int m_status = 0;       //0:normal,1:volumebtn,2:slider

    public float m_angleBtn = 2.3f;
    public float m_angleSlider = 5.5f;

	void Start () 
    {
        m_Camera = VRPresenter.Instance.GetCurCamera();
        // The animator and BtnColorCtrl are read from the parents of the button and the slider.
        m_VolumeAnimator = m_VolumeBtn.transform.parent.gameObject.GetComponent<Animator>();
        m_SliderCtrl = m_Slider.transform.parent.gameObject.GetComponent<BtnColorCtrl>();
        
        // The slider starts fully transparent, matching m_showVolume being false.
        m_SliderCtrl.SetAllAlpha(0);
	}
	
	void Update () 
    {
	    
	}

    public void ShowVolume()
    {
        // Each call flips the state, so a second call hides the slider again.
        m_showVolume = !m_showVolume;
        if (m_showVolume)
        {
            m_SliderCtrl.Stop();
            m_SliderCtrl.AlphaAnimation(0, 1, 8, 0);
        }
        else
        {
            m_SliderCtrl.AlphaAnimation(1, 0, 8, 0);
        }
    }

    public bool IsVolumeShow()
    {
        return m_showVolume;
    }

    public override bool OnGazeEnter()
    {
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        m_gazePoint = intersectionPosition;

        bool bShowSlider = true;

        // Angles are in degrees; for example, 1.5° to the button is under m_angleBtn (2.3), so the
        // button takes focus.
        float valBtn = Vector3.Angle(m_Camera.transform.forward, m_VolumeBtn.transform.position - m_Camera.transform.position);
        float valSlider = Vector3.Angle(m_Camera.transform.forward, m_Slider.transform.position - m_Camera.transform.position);

        if (valBtn < m_angleBtn)
        {
            // Moving straight from the slider to the button drops the slider target first.
            if (m_status == 2)
            {
                OnExitSlider();
                bShowSlider = false;
            }
            
            if (m_status != 1)
            {
                OnEnterVolumeBtn();
                m_status = 1;
            }
        }
        else
        {
            // The drag result is used unless a case below overrides it.
            bShowSlider = TeleportDragGazeStay(intersectionPosition);

            if (m_status == 1)
            {
                OnExitVolumeBtn();
                
                // The frame that leaves the button reports false, even if the slider is entered in
                // that same frame.
                bShowSlider = false;
            }

            if (m_showVolume)
            {
                if (m_status != 2)
                {
                    OnEnterSlider();
                    m_status = 2;
                }

                // Beyond m_angleSlider (5.5°) from the slider, the drag result is dropped but the
                // slider stays the target.
                if (valSlider > m_angleSlider)
                {
                    bShowSlider = false;
                }
            }
            else
            {
                // With the slider hidden, there is no target outside the button.
                m_status = 0;
                bShowSlider = false;
            }
        }

        return bShowSlider;
    }

    public override void OnGazeExit()
    {
        if (m_status == 1)
        {
            OnExitVolumeBtn();
        }
        else if (m_status == 2)
        {
            OnExitSlider();
        }

        if (m_showVolume)
        {
            // Closes an open slider; ShowVolume toggles it off.
            ShowVolume();
        }

        m_status = 0;
    }

    private void OnEnterVolumeBtn()
    {
        m_EventObject = m_VolumeBtn;
        // Set per target: 0.5 for the button and 1.0 for the slider.
        waitSeconds = 0.5f;

        if (m_VolumeAnimator)
        {
            m_VolumeAnimator.speed = 5;
            m_VolumeAnimator.SetBool("Hover", true);
        }
    }

    private void OnExitVolumeBtn()
    {
        m_EventObject = null;

        if (m_VolumeAnimator)
        {
            m_VolumeAnimator.speed = 5;
            m_VolumeAnimator.SetBool("Hover", false);
        }
    }

    private void OnEnterSlider()
    {
        m_EventObject = m_Slider;
        waitSeconds = 1.0f;
    }

    private void OnExitSlider()
    {
        m_EventObject = null;
    }

    public override void Click()
    {
        // Dispatches on the current target; with none set, a click does nothing.
        if(m_EventObject != null)
        {
            if (m_EventObject == m_VolumeBtn)
            {
                TeleportClick();
            }
            else if(m_EventObject == m_Slider)
            {
                TeleportDragClick();
            }
        }
    }

    public override void HandleClick()
    {
        Click();
    }
}
