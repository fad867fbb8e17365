/*
 * Shows a paged list of videos in a fixed row of item slots. The list arrives from the Android
 * side through MainSceneModule's update event after Start asks for it once, and each update
 * redraws the current page. The page buttons' click events move one page either way through
 * ApplyListInfoByPage. Apart from Start's reset, that method is the only place mCurrPage changes,
 * and only after a page has been drawn. Paging down near the end of the loaded list also asks the
 * Android side for more.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using LitJson;

public class VideoList : MonoBehaviour {

    public Button mPageUp;
    public Button mPageDown;
    public GameObject[] mSubItems = new GameObject[8];
    private List<VideoInfo> mVideoInfo;
    private uint mCurrPage;

    // Use this for initialization
    void Start () {
        MainSceneModule.Instance.eHandleUpdateVRVideoList += EHandleUpdateVRVideoList;
        if (mVideoInfo == null)
        {
            try
            {
                // Failures on the Java side are swallowed, leaving mVideoInfo null until the
                // update event fires.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
                javaObject.Call("getVideoList");
            }
            catch (AndroidJavaException)
            {
            }
        }

        VideoListPageUp tVideoListPageUp = transform.FindChild("PageUp").gameObject.GetComponent<VideoListPageUp>();
        if (tVideoListPageUp != null)
        {
            tVideoListPageUp.eHandleClickPageUp += EHandlePageUp;
        }

        VideoListPageDown tVideoListPageDown = transform.FindChild("PageDown").gameObject.GetComponent<VideoListPageDown>();
        if (tVideoListPageDown != null)
        {
            tVideoListPageDown.eHandleClickPageDown += EHandlePageDown;
        }

        mCurrPage = 0;
    }
	
	void OnDestroy () 
    {
        MainSceneModule.Instance.eHandleUpdateVRVideoList -= EHandleUpdateVRVideoList;
        if (VRPresenter.Instance == null)
            return;
	    if (null == transform || null == transform.FindChild("PageUp") || null == transform.FindChild("PageUp").gameObject)
            return;

        VideoListPageUp tVideoListPageUp = transform.FindChild("PageUp").gameObject.GetComponent<VideoListPageUp>();
        if (tVideoListPageUp != null)
        {
            tVideoListPageUp.eHandleClickPageUp -= EHandlePageUp;
        }

        if (null == transform.FindChild("PageDown") || null == transform.FindChild("PageDown").gameObject)
            return;

        VideoListPageDown tVideoListPageDown = transform.FindChild("PageDown").gameObject.GetComponent<VideoListPageDown>();
        if (tVideoListPageDown != null)
        {
            tVideoListPageDown.eHandleClickPageDown -= EHandlePageDown;
        }
	}

    // Update is called once per frame
    void Update () {
	
	}

    //设置列表内容
    public void EHandleUpdateVRVideoList(object sender, VideoListArgs args)
    {
        mVideoInfo = args.data;
        ApplyListInfoByPage(mCurrPage);
    }

    // 上一页按钮
    public void EHandlePageUp(object sender, System.EventArgs args)
    {
        // On page 0 this wraps to uint.MaxValue; ApplyListInfoByPage then rejects it, so the page
        // stays put.
        uint tPageIndex = mCurrPage - 1;
        ApplyListInfoByPage(tPageIndex);
    }

    // 下一页按钮
    public void EHandlePageDown(object sender, System.EventArgs args)
    {
        // No list has arrived yet, so there is nothing to page.
        if (mVideoInfo == null)
            return;
        uint tPageIndex = mCurrPage + 1;       
        ApplyListInfoByPage(tPageIndex);

        // With 8 slots and 20 videos, moving to page 1 needs items up to 16 and loads nothing;
        // moving to page 2 shows items 16 to 19 and, as 3 * 8 = 24 > 20, asks for more.
        int itemNum = this.mSubItems.Length;
        if (itemNum <= 0) return;

        // 加载更多列表
        if ((tPageIndex + 1) * itemNum > mVideoInfo.Count)
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
                javaObject.Call("loadMoreVideoData");
            }
            catch (AndroidJavaException)
            {
            }
        }
    }

    //通过序号来刷新Item内容
    private void ApplyListInfoByPage(uint pageIndex)
    {
        // Guards the page-up wrap: for uint.MaxValue the uint sum pageIndex + 1 wraps to 0, so 0 *
        // 8 - 1 = -1 and the call returns before touching mVideoInfo.
        if ((pageIndex + 1) * mSubItems.Length - 1 < 0) 
            return;
        // A page may start at most at Count; with 20 videos and 8 slots, page 3 (start 24) is
        // refused while page 2 (start 16) is drawn.
        if (pageIndex * mSubItems.Length > mVideoInfo.Count)
            return;
        int tStart = (int)(pageIndex * mSubItems.Length);
        // tEnd is the last index on the page, clipped to the list: page 2 of 20 videos gives
        // tStart 16 and tEnd 19.
        int tEnd = (int)(Mathf.Min((pageIndex + 1) * mSubItems.Length, mVideoInfo.Count) - 1);

        for (long i = 0; i < mSubItems.Length; i++)
        {
            int j = (int)(tStart + i);
            // Every slot is cleared first, so slots past tEnd stay empty and each filled slot
            // starts from a cleared state before ApplyInfo.
            mSubItems[i].GetComponentInChildren<VideoListItem>().ClearData();
            if ((tStart + i <= tEnd))
            {
                mSubItems[i].GetComponentInChildren<VideoListItem>().ApplyInfo(mVideoInfo[j]);
            }
        }
        mCurrPage = pageIndex;
    }
}
