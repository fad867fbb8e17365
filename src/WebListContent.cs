/*
 * Shows website icons in a paged grid of twelve slots (four columns by three rows) named Item0 to
 * Item11 under this object. Start subscribes to the main scene's list updates and to both page
 * buttons, and asks the Android activity for a list if none is held. A new list starts one icon
 * download per entry; each download stores its sprite on the entry and fills its slot if the entry
 * is on the page shown at that moment. Paging shifts by one page, refills the slots and hides
 * unused ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebListContent : MonoBehaviour
{
    private List<WebInfo> mWebInfo;

    /// <summary>
    /// Zero-based page shown; page n covers list indices 12n to 12n+11.
    /// </summary>
    private int mPageIndex = 0;
    private int mColumnCnt = 4;         // 每行（页）显示的列数 （网站图标）
    private int mRowsPerPage = 3;       // 每页显示的行数
    public string info;

	// Use this for initialization
	void Start () 
    {
        MainSceneModule.Instance.eHandleUpdateVRWebInfoList += EHandleUpdateVRWebInfoList;
        GameObject goPageUp = transform.FindChild("PageUp").gameObject;
        if(goPageUp)
        {
            WebListTurnPageController ctrler = goPageUp.GetComponent<WebListTurnPageController>();
            if (ctrler)
            {
                ctrler.eHandleClickPageDownUp += EHandlePageDownUp;
            }
        }

        GameObject goPageDown = transform.FindChild("PageDown").gameObject;
        if (goPageDown)
        {
            WebListTurnPageController ctrler = goPageDown.GetComponent<WebListTurnPageController>();
            if (ctrler)
            {
                ctrler.eHandleClickPageDownUp += EHandlePageDownUp;
            }
        }

        // 显示列表信息
        if (mWebInfo == null)
        {
            // Asks the Android activity for the site list; an AndroidJavaException is swallowed,
            // leaving the list null until the update event supplies one.
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                jo.Call("getSiteList");
            }
            catch (AndroidJavaException)
            {
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnDestroy()
    {
        MainSceneModule.Instance.eHandleUpdateVRWebInfoList -= EHandleUpdateVRWebInfoList;
        GameObject goPageUp = transform.FindChild("PageUp").gameObject;
        if (goPageUp)
        {
            WebListTurnPageController ctrler = goPageUp.GetComponent<WebListTurnPageController>();
            if (ctrler)
            {
                ctrler.eHandleClickPageDownUp -= EHandlePageDownUp;
            }
        }

        GameObject goPageDown = transform.FindChild("PageDown").gameObject;
        if (goPageDown)
        {
            WebListTurnPageController ctrler = goPageDown.GetComponent<WebListTurnPageController>();
            if (ctrler)
            {
                ctrler.eHandleClickPageDownUp -= EHandlePageDownUp;
            }
        }

        StopCoroutine("RequestSiteData");
        if (mWebInfo != null)
        {
            mWebInfo.Clear();
        }
    }

    public void EHandleUpdateVRWebInfoList(System.Object sender, WebListArgs args)
    {
        mWebInfo = args.data;

        ApplyWebInfo();
    }

    public void EHandleUpdateVRTelrovelWebInfoList(System.Object sender, WebListArgs args)
    {

    }

    private void ApplyWebInfo()
    {
        int index = 0;
        // index is the entry's position in the whole list, not its slot, so each download can
        // later work out which page it belongs to.
        foreach (var webInfo in mWebInfo)
        {
            StartCoroutine(RequestSiteData(index, webInfo));
            ++index;
        }
    }

    IEnumerator RequestSiteData(int index, WebInfo webInfo)
    {
        WWW www = new WWW(webInfo.iconUrlTd);
        yield return www;

        if(!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        
        if (!www.isDone)
        {
            www.Dispose();
            yield break;
        }

        var texture = www.texture;
        www.Dispose();
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        Sprite sprite = Sprite.Create(texture, rect, pivot);
        // The sprite is kept on the entry so later page turns show it without downloading again.
        webInfo.sprite = sprite;

        // 设置第index个item的数据（仅当其位于当前页时）
        int preItemCount = mRowsPerPage * mColumnCnt * mPageIndex;               // 当前页之前的项数
        int curItemCount = mRowsPerPage * mColumnCnt * (mPageIndex + 1);         // 到当前页为止的项数
        // Uses the page shown when the download finishes. Example: page 1 spans indices 12 to 23,
        // so index 14 goes to Item2 and index 5 is only stored.
        if (index >= preItemCount && index < curItemCount)
        {
            string strName = @"Item" + (index - preItemCount);

            // GameObject.Find only returns active objects, so a slot hidden by paging is not
            // filled here.
            GameObject go = GameObject.Find(strName);
            if (go != null)
            {
                WebListItem wli = go.GetComponentInChildren<WebListItem>();
                if (wli != null)
                {
                    wli.ApplyWebInfo(mWebInfo[index]);
                }
            }
        }
    }

    public void EHandlePageDownUp(System.Object sender, PageDownUpArgs args)
    {
        if (args == null)
            return;

        if (mWebInfo == null)
            return;

        int preIndex = mPageIndex;
        if (args.pageUp && !CanPageUp()) return;
        if (!args.pageUp && !CanPageDown()) return;

        mPageIndex = args.pageUp ? mPageIndex - 1 : mPageIndex + 1;
        if (mPageIndex == preIndex) return;  // 如果不发生变化，无需再设定遍里面的值！

        int preWebInfoCount = mRowsPerPage * mColumnCnt * mPageIndex;               // 当前页之前的项数
        int curWebInfoCount = mRowsPerPage * mColumnCnt * (mPageIndex + 1);         // 到当前页为止的项数
        // Stops when the new page would start past the end of the list; mPageIndex has already
        // been changed by then.
        if (preWebInfoCount > mWebInfo.Count)
            return;

        int startIndexOfWebInfoArray = preWebInfoCount;                             // 当前页开始的项

        ApplyWebInfoByStartIndex(startIndexOfWebInfoArray);
    }

    private void ApplyWebInfoByStartIndex(int startIndexOfWebInfoArray)
    {
        int startIndex = startIndexOfWebInfoArray;
        int slotIndex = 0;

        // Runs to the end of the list, not just one page, and skips a slot number with no matching
        // child. FindObject also finds inactive slots, so slots hidden on an earlier page are
        // reactivated.
        for (; startIndex < mWebInfo.Count; ++startIndex, ++slotIndex)
        {
            string itemName = @"Item" + slotIndex;
            GameObject goIcon = FindObject(this.gameObject, itemName);
            if (null == goIcon)
                continue;

            goIcon.SetActive(true);
            WebListItem webItem = goIcon.GetComponentInChildren<WebListItem>();
            if (webItem != null)
            {
                webItem.ApplyWebInfo(mWebInfo[startIndex]);
            }
        }

        // Hides slots past the last entry on this page. Example: 15 entries on page 1 start at 12,
        // so Item0 to Item2 are filled and Item3 to Item11 hidden; on a full page the start value
        // is 12 or more and nothing is hidden.
        for (int startIndex2 = mWebInfo.Count - startIndexOfWebInfoArray; startIndex2 < (mColumnCnt * mRowsPerPage); ++startIndex2)
        {
            string itemName = "Item" + startIndex2;
            GameObject go = GameObject.Find(itemName);
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }
    public bool CanPageDown()
    {
        bool bCan = false;
        if (mWebInfo == null)
            return bCan;

        // True when entries remain beyond the current page. Example: 13 entries on page 0 exceed
        // 12, so one more page exists.
        int totalCnt = mColumnCnt * mRowsPerPage * (mPageIndex + 1);
        if (mWebInfo.Count > totalCnt)
            bCan = true;

        return bCan;
    }

    public bool CanPageUp()
    {
        bool bCan = false;
        if (mWebInfo == null)
            return bCan;

        bCan = (mPageIndex >= 1) ? true : false;

        return bCan;
    }

    public static GameObject FindObject(GameObject parent, string name)
    {
        // The true argument includes inactive children, the parent itself is checked too, and the
        // first match in hierarchy order wins.
        Component[] trs = parent.GetComponentsInChildren(typeof(Transform), true);
        foreach (Transform t in trs)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}
