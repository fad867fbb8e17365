/*
 * Fades a play control area and scene canvas in when gaze enters this teleport target and out when
 * it leaves, and hides a video name after a delay. m_showPlayCtrl holds the state that the show
 * and hide paths check. Coroutines are started and stopped by name, so a show can cancel a running
 * fade-out.
 */
using UnityEngine;
using System.Collections;

public class WebCtrlVisibleTeleport : Teleport
{
    public GameObject m_LockObject;
    public GameObject m_UnLockObject;

    public GameObject m_SceneCtrlCanvas;

    public GameObject m_playCtrlArea;
    public GameObject m_videoName;

    public ReticleCtrl m_ReticleCtrl;

    private bool m_stop = false;

    private BtnColorCtrl m_PlayerColorCtrl;
    private BtnColorCtrl m_BtnColorCtrlCanvas;


    bool m_showReticle = true;
    /// <summary>
    /// 0 means hidden, 1 shown and -1 a fade running. Since it starts at -1, no show happens until
    /// the startup hide has finished and set 0.
    /// </summary>
    int m_showPlayCtrl = -1;
    Vector3 m_intersectionPosition = new Vector3();

    void Start()
    {
        if (m_playCtrlArea)
            m_PlayerColorCtrl = m_playCtrlArea.GetComponent<BtnColorCtrl>();
        if (m_SceneCtrlCanvas)
        {

            // Passing true also finds a component on inactive children.
            m_BtnColorCtrlCanvas = m_SceneCtrlCanvas.GetComponentInChildren<BtnColorCtrl>(true);
    
            if (m_PlayerColorCtrl)
                m_PlayerColorCtrl.Bind(m_BtnColorCtrlCanvas);
        }
        // On startup, the controls fade out over 2 s and the video name goes inactive after 2 s.
        HideCtrlArea(2.0f);
    }

    public void Update()
    {
        bool isPlayer = false;

        if (m_LockObject != null)
        {
            if (m_LockObject.activeSelf)
            {
                isPlayer = true;
            }
        }

        // While the lock object is inactive the controls are kept shown every frame, so the next
        // frame stops a gaze exit's hide.
        if (!isPlayer)
        {
            ShowPlayCtrlArea();
        }
    }

    public override bool OnGazeEnter()
    {
        base.OnGazeEnter();
        if (m_stop)
            return false;
        
        ShowPlayCtrlArea();
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        m_intersectionPosition = intersectionPosition;
        return true;
    }

    public override void OnGazeExit()
    {
        base.OnGazeExit();
        if (m_stop)
            return;

        // Marked hidden at once, so a gaze that comes back during the fade shows the controls
        // again and stops the hide.
        m_showPlayCtrl = 0;
        HideCtrlArea(0.1f);
    }

    void HideCtrlArea(float time = 0.1f)
    {
        // Started by name, so StopCoroutine with the same name can cancel it.
        StartCoroutine("_HidePlayCtrlArea", time);
        StartCoroutine("_HideVideoNameArea", time);
    }

    void ShowPlayCtrlArea()
    {
        if (m_showPlayCtrl == 0)
        {
            // Cancels a fade-out still running, whose end would otherwise set 0 and deactivate the
            // controls just shown.
            StopCoroutine("_HidePlayCtrlArea");
            StartCoroutine("_ShowPlayCtrlArea");
            m_showPlayCtrl = -1;
        }
    }

    void HidePlayCtrlArea(float time = 0.1f)
    {
        if (m_showPlayCtrl == 1)
        {
            StopCoroutine("_ShowPlayCtrlArea");
            StartCoroutine("_HidePlayCtrlArea", time);
            m_showPlayCtrl = -1;
        }
    }


    IEnumerator _ShowPlayCtrlArea()
    {
        if (m_PlayerColorCtrl != null)
            m_PlayerColorCtrl.SetAllAlpha(0.0f);

        if (m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(true);
            m_SceneCtrlCanvas.SetActive(true);

        }
        if (m_PlayerColorCtrl)
            yield return m_PlayerColorCtrl.WaitForAlphaAnimationDone(0, 1, 0.1f);

        // Set only after the fade-in ends, so HidePlayCtrlArea ignores calls made during it.
        m_showPlayCtrl = 1;
    }

    IEnumerator _HidePlayCtrlArea(float time = 0.1f)
    {
        if (m_playCtrlArea && m_SceneCtrlCanvas)
        {
            // Reactivated first, so the fade from alpha 1 to 0 is seen even if the area was off.
            m_playCtrlArea.SetActive(true);
            m_SceneCtrlCanvas.SetActive(true);
        }


        if (m_PlayerColorCtrl)
        {
            m_PlayerColorCtrl.SetAllAlpha(1f);
            yield return m_PlayerColorCtrl.WaitForAlphaAnimationDone(1f, 0f, time);
        }
        m_showPlayCtrl = 0;
        if (m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(false);
            m_SceneCtrlCanvas.SetActive(false);
        }
    }

    IEnumerator _HideVideoNameArea(float time = 0.1f)
    {
        // Nothing in this class reactivates the video name once it is hidden.
        yield return new WaitForSeconds(time);
        if (m_videoName)
        {
            m_videoName.SetActive(false);
        }
    }

}
