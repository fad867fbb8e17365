/*
 * Gaze target for a list item's action button. Gazing sets bEnterActBtn on the parent Animator and
 * sets bFront to whether this flag or bEnterItem is set. A click reports the enclosing
 * VideoListItem's id and title, then asks the Android activity for that series' scene information.
 */
using UnityEngine;

public class VideoListActionBtn : Teleport {
    private Animator mAnimator;

	// Use this for initialization
	void Start () {
        mAnimator = gameObject.GetComponentInParent<Animator>();
        if (!mAnimator)
            return;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override bool OnGazeEnter()
    {
        if (!mAnimator)
            return true;
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bEnterActBtn", true);
        // bFront is recomputed from both flags, so it drops only once bEnterItem is also false on
        // this Animator.
        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));

        return true;
    }
    public override void OnGazeExit()
    {
        if (!mAnimator)
            return;
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bEnterActBtn", false);
        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));
    }
    public override void HandleClick()
    {
        VideoListItem tVideoItem = gameObject.GetComponentInParent<VideoListItem>();
        if (!tVideoItem)
        {
            return;
        }
        // Id and title come from the item as ApplyInfo and RequestPlayData last set them.
        int tSeriesId = (int)tVideoItem.mId;
        string tFileTitle = tVideoItem.mTitle;
        ReportMainScene.ReportVideoPlayClick(tFileTitle, tSeriesId);
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
            javaObject.Call("requestNavSceneInfo", tSeriesId);
        }
        catch (AndroidJavaException)
        {
        }
    }
}
