/*
 * Binds bookmark data from WebFavPresenter to a ScrollViewController that reuses a fixed pool of
 * active rows. LoadFavData reads the bookmark count, switches between the no-data view and the
 * list, and asks the controller to refresh. Requests that arrive through Handle_CommonRequest
 * (relayout, a row moved from one end to the other, a whole range moved, top or bottom reached)
 * refill the pooled rows' FavItem components from bookmark data. ScrollUp and ScrollDown nudge the
 * scrollbar and show the opposite page button, while reaching an end hides that end's button.
 * Handle_Common_Init must run first because it caches the controller and the WebFavPresenter
 * singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FavScrollViewPresenter : CommonPresenter<EFavScrollAction> 
{
    public GameObject scrollView_;
    public GameObject noDataView_;

    ScrollViewController scrollViewController_;

    WebFavPresenter webPresneter_;

    /// <summary>
    /// Set only by LoadFavData; ScrollUp, ScrollDown and HandleRelayout's button logic read it.
    /// HandleRelayout and HandleTotalMoved use locals of the same name fetched fresh.
    /// </summary>
    int totCount;
    int pageItemCount;

		public 		GameObject	mPageDownBtnArea;
		public 		GameObject	mPageUpBtnArea;
		
    #region - override HandleCommon
    public override void Handle_Common_Init()
    {
        if (scrollView_ == null)
        {
            return;
        }

        scrollViewController_ = scrollView_.GetComponent<ScrollViewController>();

        webPresneter_ = WebFavPresenter.Instance;
    }

    public override void Handle_Common_Start()
    {
        if (webPresneter_ == null)
        {
            return;
        }
    }

    public override void Handle_CommonRequest(object sender, Request<EFavScrollAction> req)
    {
        switch (req.action)
        {
            case EFavScrollAction.kRelayout:
                HandleRelayout();
                break;
            case EFavScrollAction.kFirstMovedToLast:
                {
                    // The sender must post a Request carrying an int index for this action; the
                    // as-cast yields null for any other request type.
                    Request<EFavScrollAction, int> realReq = req as Request<EFavScrollAction, int>;
                    HandleFirstMovedToLast(realReq.data);
                }
                break;
            case EFavScrollAction.kLastMovedToFirst:
                {
                    Request<EFavScrollAction, int> realReq = req as Request<EFavScrollAction, int>;
                    HandleLastMovedToFirst(realReq.data);
                }
                break;
            case EFavScrollAction.kTotalMoved:
                {
                    // The payload is the inclusive index range now covered by the active rows.
                    Request<EFavScrollAction, ScrollViewController.STRange> realReq = req as Request<EFavScrollAction, ScrollViewController.STRange>;
                    HandleTotalMoved(realReq.data);
                }
                break;
            case EFavScrollAction.kReachScrollTop:
                {
                    HandleReachScrollTop();
                }
                break;
            case EFavScrollAction.kReachScrollBottom:
                {
                    HandleReachScrollBottom();
                }
                break;
            default:
                break;
        }

    }
    #endregion


    public void OnGotoBookmarkPageClick()
    {
        if (!webPresneter_ || !scrollViewController_)
            return;
        // false marks a first load, while Reload passes true; the flag goes on to RefreshData.
        LoadFavData(false);
    }

    public void OnHideBookmarkPage()
    {
        if (scrollViewController_)
        {
            scrollViewController_.gameObject.SetActive(false);
        }
    }

    public void ScrollUp()
    {        
        Scrollbar scrollBar = scrollViewController_.verticalSB_;
        if (scrollBar != null)
        {
            int pageItemCount = scrollViewController_.GetPageItemCount(); 
			
            float scrollValue;
            // Step size example: 30 bookmarks with 10 per page gives 0.1 / 20 = 0.005 per call. A
            // list that fits one page uses a fixed 0.01.
            if(totCount <= pageItemCount)
            {
                scrollValue = scrollBar.value + 0.01f;
            }
            else
            {
                scrollValue= scrollBar.value + 0.1f / (totCount - pageItemCount);
            }

            // Rounding to six places keeps repeated additions from drifting around the 0 and 1
            // limits; three places would round away the step of a list some 200 rows past a page.
            scrollValue = (float)System.Math.Round(scrollValue, 6);
            scrollBar.value = Mathf.Min(1.0f, scrollValue);
        }

        if(mPageDownBtnArea)
        {
            // After moving up there is room to move back down, so page-down is shown.
            mPageDownBtnArea.SetActive(true);
        }
    }

    public void ScrollDown()
    {           
        Scrollbar scrollBar = scrollViewController_.verticalSB_;
        if (scrollBar != null)
        {
            int pageItemCount = scrollViewController_.GetPageItemCount(); 
			
            float scrollValue;
            if(totCount <= pageItemCount)
            {
                scrollValue = scrollBar.value - 0.01f;
            }
            else
            {
                scrollValue= scrollBar.value - 0.1f / (totCount - pageItemCount);
            }

            scrollValue = (float)System.Math.Round(scrollValue, 6);

            // Decreasing values are clamped at 0, just as ScrollUp clamps at 1.
            scrollBar.value = Mathf.Max(0.0f, scrollValue);
        }    

        if(mPageUpBtnArea)
        {
            mPageUpBtnArea.SetActive(true);
        }
    }

    public void Reload()
    {
        LoadFavData(true);
    }

    private void LoadFavData(bool reload)
    {
        if(!webPresneter_ || !scrollViewController_)
            return;

        totCount = webPresneter_.GetBookmarkCount();

        // A count of zero or less shows the no-data view in place of the list.
        SwitchFavMode(totCount <= 0 ? true : false);

        if (totCount > 0)
        {
            scrollViewController_.RefreshData(totCount, reload);
        }
		else
        {
						// With no bookmarks, both page buttons are hidden.
						if(mPageDownBtnArea)
						{
						mPageDownBtnArea.SetActive(false);
						}
						if(mPageUpBtnArea)
						{
						    mPageUpBtnArea.SetActive(false);
						}
        }
    }

    private void SwitchFavMode(bool noDataMode)
    {
        if (noDataView_ == null || scrollView_ == null)
        {
            return;
        }

        // Exactly one of the two views is active after this.
        noDataView_.SetActive(noDataMode);
        scrollView_.SetActive(!noDataMode);
    }

    #region - Request Event Handle
    private void HandleRelayout()
    {
        if (scrollViewController_ == null)
        {
            return;
        }

        int totCount = webPresneter_.GetBookmarkCount();
        int activeItemCount = scrollViewController_.GetActiveItemCount();
        // Fetches as many bookmarks from the start as there are pooled rows; rows beyond the
        // bookmark count are hidden below.
        List<WebFavPresenter.FavItemInfo> firstPageItems = webPresneter_.GetBookmark(0, activeItemCount);
        for(int i = 0; i < activeItemCount; ++i)
        {
            bool available = false;
            if(totCount > i)
            {
                available = true;
            }
            // info is read only for rows that have a bookmark; the other rows are just
            // deactivated.
            WebFavPresenter.FavItemInfo info = available ? firstPageItems[i] : firstPageItems[0];
            GameObject item = scrollViewController_.GetActiveItemByIndex(i);
            if(item == null)
            {
                continue;
            }
            if(available)
            {
                FavItem favItem = item.GetComponent<FavItem>();
                favItem.Title = info.name;
                favItem.Url = info.uri;
                favItem.SetFavIcon(info.sprite);
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
        }

        // process page scroll button
        if(this.totCount <= scrollViewController_.GetPageItemCount())
        {
            // When every bookmark fits on one page, neither page button is needed.
            mPageUpBtnArea.SetActive(false);
            mPageDownBtnArea.SetActive(false);
        }
        else
        {
            // Otherwise only page-down is offered after relayout.
            mPageUpBtnArea.SetActive(false);
            mPageDownBtnArea.SetActive(true);
        }
    }

    private void HandleFirstMovedToLast(int index)
    {
        if(scrollViewController_ == null)
        {
            return;
        }
        // Fetches the single bookmark at index; if none comes back, the rows stay as they were.
        List<WebFavPresenter.FavItemInfo> infoList = webPresneter_.GetBookmark(index ,1);
        if (infoList == null || infoList.Count <= 0)
            return;

        WebFavPresenter.FavItemInfo info = infoList[0];
        int activeItemCount = scrollViewController_.GetActiveItemCount();
        // The bookmark is written into the last active row.
        GameObject item = scrollViewController_.GetActiveItemByIndex(activeItemCount - 1);
        if(item == null)
        {
            return;
        }
        FavItem favItem = item.GetComponent<FavItem>();
        favItem.Title = info.name;
        favItem.Url = info.uri;
        favItem.SetFavIcon(info.sprite);
    }

    private void HandleLastMovedToFirst(int index)
    {
        if (scrollViewController_ == null)
        {
            return;
        }
        List<WebFavPresenter.FavItemInfo> infoList = webPresneter_.GetBookmark(index, 1);
        if (infoList == null || infoList.Count <= 0)
            return;

        WebFavPresenter.FavItemInfo info = infoList[0];
        // The bookmark is written into the first active row.
        GameObject item = scrollViewController_.GetActiveItemByIndex(0);
        if (item == null)
        {
            return;
        }
        FavItem favItem = item.GetComponent<FavItem>();
        favItem.Title = info.name;
        favItem.Url = info.uri;
        favItem.SetFavIcon(info.sprite);
    }

    private void HandleTotalMoved(ScrollViewController.STRange range)
    {
        if(scrollViewController_ == null)
        {
            return;
        }
        int totCount = webPresneter_.GetBookmarkCount();
        int activeItemCount = scrollViewController_.GetActiveItemCount();
        // Range example: begin 5 and end 14 request 14 - 5 + 1 = 10 bookmarks starting at 5,
        // written into active rows 0 to 9 in order.
        List<WebFavPresenter.FavItemInfo> firstPageItems = webPresneter_.GetBookmark(range.beginIndex, range.endIndex - range.beginIndex + 1);
        // Rows are refilled only when the range end does not exceed the bookmark count; otherwise
        // they are left unchanged.
        if(range.endIndex <= totCount)
        {
            for(int i = 0; i < firstPageItems.Count; ++i)
            {
                WebFavPresenter.FavItemInfo info = firstPageItems[i];
                GameObject item = scrollViewController_.GetActiveItemByIndex(i);
                if(item == null)
                {
                    continue;
                }
                FavItem favItem = item.GetComponent<FavItem>();
                favItem.Title = info.name;
                favItem.Url = info.uri;
                favItem.SetFavIcon(info.sprite);
            }
        }
    }

    private void HandleReachScrollTop()
    {
			// At the top, page-up is hidden and the event is forwarded to WebFavPresenter.
			if (mPageUpBtnArea) {
			mPageUpBtnArea.SetActive (false);
			}

        if(webPresneter_)
        {
            webPresneter_.HandleReachScrollTop();
        }
    }

    private void HandleReachScrollBottom()
    {
			// At the bottom, page-down is hidden and the event is forwarded likewise.
			if (mPageDownBtnArea) {
			mPageDownBtnArea.SetActive (false);
			}

        if (webPresneter_)
        {
            webPresneter_.HandleReachScrollBottom();
        }
    }

    #endregion
}
