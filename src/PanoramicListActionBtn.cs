/*
 * A gaze-driven play button inside a list item. Gaze enter and exit set this button's own flag on
 * the Animator above it and recompute bFront from that flag together with the item's flag, so
 * bFront stays on while gaze moves between button and item. A click reports the play and asks the
 * Android activity for the scene of the item's id.
 */
using UnityEngine;

public class PanoramicListActionBtn : Teleport
{
    private Animator mAnimator;

    private void Start()
    {
        mAnimator = gameObject.GetComponentInParent<Animator>();
        if (!mAnimator)
        {
            return;
        }
    }

    private void Update()
    {
    }

    public override bool OnGazeEnter()
    {
        if (!mAnimator)
        {
            return true;
        }

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

        mAnimator.SetBool("bEnterActBtn", true);

        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));

        return true;
    }

    public override void OnGazeExit()
    {
        if (!mAnimator)
        {
            return;
        }

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

        mAnimator.SetBool("bEnterActBtn", false);

        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));
    }

    public override void HandleClick()
    {
        PanoramicListItem parentContainer = gameObject.GetComponentInParent<PanoramicListItem>();
        if (!parentContainer)
        {
        }

        // Id and title come from the enclosing item: the id set when ApplyInfo ran, the title when
        // its details arrived.
        int id = (int)parentContainer.mId;
        string title = parentContainer.mTitleStr;

        ReportMainScene.ReportPanoPlayClick(title, id);

        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            // An AndroidJavaException from this call is swallowed, so a failed request changes
            // nothing in the scene.
            jo.Call("requestNavSceneInfo", id);
        }
        catch (AndroidJavaException)
        {

        }        
    }
}
