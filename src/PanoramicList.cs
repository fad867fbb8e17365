/*
 * Pages a list of panoramic videos across a fixed set of item slots. On start it subscribes to the
 * list-update event of MainSceneModule, asks the Android activity for the list, and hooks the
 * PageUp and PageDown child buttons; OnDestroy removes these subscriptions. Each list that arrives
 * replaces the stored one and redraws the current page. Paging down past the loaded items asks the
 * activity for more.
 */
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PanoramicList : MonoBehaviour
{
    public Button mPageUp;
    public Button mPageDown;
    /// <summary>
    /// The number of slots is the page size. Each slot is expected to hold a PanoramicListItem
    /// among its children.
    /// </summary>
    public GameObject[] mSubItems = new GameObject[6];

    /// <summary>
    /// Null until the first list event arrives. Each event replaces the whole list.
    /// </summary>
    private List<VideoInfo> mPanoramicInfo;

    private uint mCurrPage = 0;

    private void Start()
    {
        MainSceneModule.Instance.eHandleUpdateVRPanoramicList += EHandleUpdateVRPanoramicList;
        if (null == mPanoramicInfo)
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // If the call throws an AndroidJavaException, the exception is swallowed and no
                // list is requested.
                jo.Call("getPanoramicList");
            }
            catch (AndroidJavaException)
            {

            }
        }

        GameObject PageUp = transform.FindChild("PageUp").gameObject;
        PanoramicListPageUp PageUpVideo = transform.FindChild("PageUp").gameObject.GetComponent<PanoramicListPageUp>();
        if (PageUpVideo)
        {
            PageUpVideo.eHandleClickPageUp += EHandlePageUp;
        }

        PanoramicListPageDown PageDown = transform.FindChild("PageDown").gameObject.GetComponent<PanoramicListPageDown>();
        if (PageDown)
        {
            PageDown.eHandleClickPageDown += EHandlePageDown;
        }

        mCurrPage = 0;
    }

    private void OnDestroy()
    {
        MainSceneModule.Instance.eHandleUpdateVRPanoramicList -= EHandleUpdateVRPanoramicList;
        // Without a VRPresenter instance, the button unsubscriptions below are skipped.
        if (VRPresenter.Instance == null)
        {
            return;
        }

        if (null == transform)
        {
            return;
        }

        if (null == transform.FindChild("PageUp") || null == transform.FindChild("PageUp").gameObject)
        {
            return;
        }

        PanoramicListPageUp PageUpVideo = transform.FindChild("PageUp").gameObject.GetComponent<PanoramicListPageUp>();
        if (PageUpVideo)
        {
            PageUpVideo.eHandleClickPageUp -= EHandlePageUp;
        }

        if (null == transform.FindChild("PageDown") || null == transform.FindChild("PageDown").gameObject)
        {
            return;
        }

        PanoramicListPageDown PageDown = transform.FindChild("PageDown").gameObject.GetComponent<PanoramicListPageDown>();
        if (PageDown)
        {
            PageDown.eHandleClickPageDown -= EHandlePageDown;
        }
    }

    private void Update()
    {

    }

    public void EHandleUpdateVRPanoramicList(object sender, VideoListArgs args)
    {
        // The new list replaces the old one outright and the current page is redrawn from it, so
        // items from a load-more reply appear on the page already selected.
        mPanoramicInfo = args.data;

        ApplyListInfoByPage(mCurrPage);
    }

    public void EHandlePageUp(object sender, System.EventArgs args)
    {
        // mCurrPage is unsigned, so on page 0 this wraps to the largest uint. ApplyListInfoByPage
        // then sees pageIndex + 1 wrap to 0, and its first check gives 0 * size - 1 = -1, so it
        // returns and page 0 stays shown.
        uint pageIndex = mCurrPage - 1;

        ApplyListInfoByPage(pageIndex);
    }

    public void EHandlePageDown(object sender, System.EventArgs args)
    {
        // No list has arrived yet, so there is nothing to page.
        if (null == mPanoramicInfo)
        {
            return;
        }

        uint pageIndex = mCurrPage + 1;

        ApplyListInfoByPage(pageIndex);

        int itemSize = mSubItems.Length;
        if (itemSize <= 0)
        {
            return;
        }

        // More items are requested when the new page reaches past the loaded list. Example: with 6
        // slots and 12 items, going from page 1 to page 2 draws an empty page 2, because start 12
        // equals the count. Then 3 * 6 = 18 > 12, so more items are requested.
        if ((pageIndex + 1) * itemSize > mPanoramicInfo.Count)
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("loadMorePanoramicData");
            }
            catch (AndroidJavaException)
            {

            }
        }
    }

    /// <summary>
    /// Draws one page. Every slot is cleared, and then slots whose index falls between start and
    /// end get an item. Example: with 6 slots and 14 items, page 2 gives start 12 and end min(18,
    /// 14) - 1 = 13, so the first two slots show items 12 and 13. A page that starts past the end
    /// is refused (page 3: 18 &gt; 14).
    /// </summary>
    private void ApplyListInfoByPage(uint pageIndex)
    {
        if ((pageIndex + 1) * mSubItems.Length - 1 < 0)
        {
            return;
        }

        if (pageIndex * mSubItems.Length > mPanoramicInfo.Count)
        {
            return;
        }

        int start = (int)(pageIndex * mSubItems.Length);
        int end = (int)(Mathf.Min((pageIndex + 1) * mSubItems.Length, mPanoramicInfo.Count) - 1);
        for (long i = 0; i < mSubItems.Length; ++i)
        {
            int id = (int)(start + i);
            PanoramicListItem subItem = mSubItems[i].GetComponentInChildren<PanoramicListItem>();
            if (null != subItem)
            {
                subItem.ClearData();
                if ((start + i) >= 0 && (start + i) <= end)
                {
                    subItem.ApplyInfo(mPanoramicInfo[id]);
                }
            }
        }

        // mCurrPage changes only when a page was actually drawn.
        mCurrPage = pageIndex;
    }
}
