/*
 * Gaze handling for the video screen, which fades the play controls and the video name in and out
 * and shows or hides the reticle. OnGazeStay maps the hit point into the screen's local space. A
 * gaze inside the central box hides the name and, unless Disable was called, the reticle; a gaze
 * near the bottom shows the controls. Each area's state is 1 or 0, and -1 while its fade coroutine
 * runs, so show and hide requests are ignored until that fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoTeleport : Teleport

{ 
    public GameObject m_playCtrlArea;
    public GameObject m_videoName;
    public GameObject m_SceneCtrlCanvas;
    public ReticleCtrl m_ReticleCtrl;

    /// <summary>
    /// Set by Disable; while true, the reticle is never hidden.
    /// </summary>
    private bool m_stop = false;
    private BtnColorCtrl m_PlayerColorCtrl;
    private BtnColorCtrl m_VideoNameColorCtrl;
    private BtnColorCtrl m_BtnColorCtrlCanvas;

    private bool m_showReticle = true;
    private int m_showPlayCtrl = -1;     //  1: 显示， 0：隐藏  其他：过渡状态
    private int m_showVideoName = -1;     //  1: 显示， 0：隐藏  其他：过渡状态

    public void Awake()
    {
        if(m_playCtrlArea)
        {
            m_PlayerColorCtrl = m_playCtrlArea.GetComponent<BtnColorCtrl>();
        }

        if(m_videoName)
        {
            m_VideoNameColorCtrl = m_videoName.GetComponent<BtnColorCtrl>();
        }

        if(m_SceneCtrlCanvas)
        {
            // The true argument also finds the component on inactive children.
            m_BtnColorCtrlCanvas = m_SceneCtrlCanvas.GetComponentInChildren<BtnColorCtrl>(true);
            if(m_PlayerColorCtrl)
            {
                // Bind is called only when the play area has its own BtnColorCtrl.
                m_PlayerColorCtrl.Bind(m_BtnColorCtrlCanvas);
            }
        }
    }

    public void OnEnable()
    {
        // A two-second fade; both states stay -1 until it ends, so gazes before then change
        // neither area.
        HideCtrlArea(2f);
    }

    public void OnDisable()
    {
        // Marks both areas as in transition until the hide started by the next OnEnable sets them
        // to 0.
        m_showPlayCtrl = -1;
        m_showVideoName = -1;
    }

    public override bool OnGazeEnter()
    {
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        // For example, a hit at local (0.2, -0.6) is outside the central box because 0.6 > 0.3, so
        // the name and reticle show. It is also below -0.5 and within ±0.5, so the controls show.
        Vector3 local = gameObject.transform.InverseTransformPoint(intersectionPosition);
        float centreHalfWidth = 0.4f;
        float centreHalfHeight = 0.3f;
        float ctrlHalfWidth = 0.5f;
        float ctrlTop = -0.5f;

        float absX = System.Math.Abs(local.x);
        float absY = System.Math.Abs(local.y);
        // Inside the central box of ±0.4 by ±0.3.
        if(absX-centreHalfWidth < 0 && absY - centreHalfHeight < 0)
        {
            HideVideoNameArea();
            if(!m_stop)
            {
                HideReticle();
            }
            else
            {
                ShowReticle();
            }
            
        }
        else
        {
            ShowVideoNameArea();
            ShowReticle();
        }       

        // Below -0.5 and within ±0.5 horizontally.
        if(local.y - ctrlTop < 0 && absX < ctrlHalfWidth)
        {
            ShowPlayCtrlArea();
        }
        else
        {
            HidePlayCtrlArea();
        }   
        
        return false;
    }

    public override void OnGazeExit()
    {
        // Off the screen counts as outside the central box.
        ShowVideoNameArea();
        ShowReticle();
    }

    private void ShowReticle()
    {
        // The flag keeps ReticleCtrl from being called again on every gaze frame.
        if(!m_showReticle)
        {
            if (m_ReticleCtrl != null)
            {
                m_ReticleCtrl.ShowReticle(true);
            }

            m_showReticle = true;
        }
    }

    private void HideReticle()
    {
        if(m_stop)
            return;

        if(m_showReticle)
        {
            if (m_ReticleCtrl != null)
            {
                m_ReticleCtrl.ShowReticle(false);
            }

            m_showReticle = false;
        }
    }
    
    public void Enable()
    {
        m_stop = false;
    }

    public void Disable()
    {
        m_stop = true;
    }

    //用来控制UI显示隐藏的协程
    private void HideCtrlArea(float time = 0.1f)
    {
        // Started by name so that StopCoroutine with the same name can cancel them; Unity stops a
        // coroutine by name only if it was started by name.
        StartCoroutine("_HidePlayCtrlArea",time);
        StartCoroutine("_HideVideoNameArea",time);
    }

    private void ShowPlayCtrlArea()
    {
        // Showing starts only from the hidden state 0; from -1 the request is dropped.
        if(m_showPlayCtrl == 0)
        {
            StopCoroutine("_HidePlayCtrlArea");
            StartCoroutine("_ShowPlayCtrlArea");
            m_showPlayCtrl = -1;
        }
    }

    private void HidePlayCtrlArea(float time = 0.1f)
    {
        // Hiding starts only from the shown state 1.
        if(m_showPlayCtrl == 1)
        {
            StopCoroutine("_ShowPlayCtrlArea");
            StartCoroutine("_HidePlayCtrlArea",time);
            m_showPlayCtrl = -1;
        }
    }

    private void ShowVideoNameArea()
    {
        if(m_showVideoName == 0)
        {
            StopCoroutine("_HideVideoNameArea");
            StartCoroutine("_ShowVideoNameArea");
            m_showVideoName = -1;
        }
    }

    private void HideVideoNameArea(float time = 0.1f)
    {
        if(m_showVideoName == 1)
        {
            StopCoroutine("_ShowVideoNameArea");
            StartCoroutine("_HideVideoNameArea", time);
            m_showVideoName = -1;
        }
    }

    //独立协程控制UI动画
    private IEnumerator _ShowPlayCtrlArea()
    {
        if (m_PlayerColorCtrl != null)
        {
            // Alpha is set to 0 before activating, so the area appears transparent and then fades
            // in over 0.1 s.
            m_PlayerColorCtrl.SetAllAlpha(0);
        }

        if(m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(true);
            m_SceneCtrlCanvas.SetActive(true);
        }

        if (m_PlayerColorCtrl)
        {
            yield return m_PlayerColorCtrl.WaitForAlphaAnimationDone(0, 1, 0.1f);
        }
        // Without a BtnColorCtrl there is no wait, and the state becomes 1 at once.
        m_showPlayCtrl = 1;
    }

    private IEnumerator _HidePlayCtrlArea(float time = 0.1f)
    {
        // Reactivated so the fade-out is visible even if the area was inactive; it is deactivated
        // again after the fade.
        if(m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(true);
            m_SceneCtrlCanvas.SetActive(true);
        }

        if (m_PlayerColorCtrl)
        {
            m_PlayerColorCtrl.SetAllAlpha(1);
            yield return m_PlayerColorCtrl.WaitForAlphaAnimationDone(1, 0, time);
        }
        m_showPlayCtrl = 0;

        if(m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(false);
            m_SceneCtrlCanvas.SetActive(false);
        }
    }

    private IEnumerator _ShowVideoNameArea()
    {
        if (m_VideoNameColorCtrl != null)
        {
            m_VideoNameColorCtrl.SetAllAlpha(0);
        }

        if (m_videoName)
        {
            m_videoName.SetActive(true);
        }
        
        if (m_VideoNameColorCtrl)
        {
            yield return m_VideoNameColorCtrl.WaitForAlphaAnimationDone(0, 1, 0.1f);
        }
        m_showVideoName = 1;
    }

    private IEnumerator _HideVideoNameArea(float time = 0.1f)
    {
        // Same sequence as _HidePlayCtrlArea, for the name object alone.
        if (m_videoName)
        {
            m_videoName.SetActive(true);
        }

        if (m_VideoNameColorCtrl)
        {
            m_VideoNameColorCtrl.SetAllAlpha(1);
            yield return m_VideoNameColorCtrl.WaitForAlphaAnimationDone(1, 0, time);
        }
        m_showVideoName = 0;

        if (m_videoName)
        {
            m_videoName.SetActive(false);
        }
    }
}
