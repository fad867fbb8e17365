/*
 * Acts as the page-up or page-down button for the web list. On gaze it asks the WebListContent
 * found under its parent whether a turn is possible, and disables itself if not. A click raises
 * eHandleClickPageDownUp with its direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WebListTurnPageController : Teleport 
{
    public bool mPageUp = false;       // 向上还是向下翻页
    public event EventHandler<PageDownUpArgs> eHandleClickPageDownUp;

	// Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
    void Update()
    {
	}

    public override bool OnGazeEnter()
    {
        bool bCan = false;

        // 绝对路径(只能针对指定的web场景)，不如搜索路径的时候，采用扩张法(以父容器为中心，逐步遍历判断是否存在)
        WebListContent webListContent = gameObject.transform.parent.gameObject.GetComponentInChildren<WebListContent>();
        if (null == webListContent)
            return bCan;

        // 决定是否可以对无法翻页的进行非激活.(注意，webListContent改变之后，会触发)
        bCan = mPageUp ? webListContent.CanPageUp() : webListContent.CanPageDown();
        // Re-evaluated on each gaze enter, so the button becomes enabled again once the list grows
        // or the page changes.
        disabled(!bCan);

        return bCan;
    }

    public override void OnGazeExit()
    {

    }

    public override void HandleClick()
    {
        if (eHandleClickPageDownUp != null)
        {
            PageDownUpArgs args = new PageDownUpArgs();
            args.pageUp = mPageUp;
            eHandleClickPageDownUp(this, args);
        }
        else
        {
        }
    }
}
