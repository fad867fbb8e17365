/*
 * Drives the sky Animator around scene switches and reports back when an animation ends. Start
 * fires initToDefault and subscribes to the switcher's event, and each event fires defaultToInit.
 * AnimationDone is called by SkyBoxDarkBehaviour on state enter. It forwards to
 * SceneSwitcher.AnimationDone only if an event has set the flag since the last forward.
 */
using UnityEngine;

public class Sky : MonoBehaviour
{
    protected Animator mAnimator;
    private bool m_bAnimating = false;
    private static string initToDefault = "initToDefault";
    private static string defaultToInit = "defaultToInit";
    // Use this for initialization
    void Start()
    {
        mAnimator = GetComponent<Animator>();
        // Without an Animator the component neither subscribes nor animates.
        if (!mAnimator)
        {
            return;
        }

        // 场景对应animator.controller 控制
        VRPresenter.Instance.mSceneSwitcher.eHandleSceneSwitch += StartSceneAnimation;
        mAnimator.SetTrigger(initToDefault);
    }

    void Awake()
    {

    }

    void Update()
    {
    }

    void OnDestroy()
    {
        VRPresenter.Instance.mSceneSwitcher.eHandleSceneSwitch -= StartSceneAnimation;
    }

    /// <summary>
    /// Runs for both the start and the end event of a switch, since bStartSwitch is not checked.
    /// </summary>
    public void StartSceneAnimation(object sender,ScenceSwitchInfo _args)
    {
        // 启动场景切换
        if (mAnimator)
        {
            mAnimator.SetTrigger(defaultToInit);
            m_bAnimating = true;
        }
    }

    public void AnimationDone()
    {
        if (m_bAnimating)
        {
            m_bAnimating = false;
            VRPresenter.Instance.mSceneSwitcher.AnimationDone("aniamtionDone");
        }
    }
}
