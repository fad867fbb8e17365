/*
 * Gaze target for a tile's background: it finds its parent MainSceneItem on each enable and
 * forwards gaze enter, gaze exit and, for Web tiles, clicks to it as item messages. Gaze handlers
 * return true only for Web tiles and do nothing while m_disabled is set.
 */
using UnityEngine;

public class MainSceneItemBkImage : Teleport {

    public MainSceneItem mParentItem;
    // Use this for initialization
    void Start () {
	
	}
	
    void OnEnable()
    {
        mParentItem = GetComponentInParent<MainSceneItem>();
    }

    
    /// <summary>
    /// Enter still notifies the parent for every type, but the result is true only for a Web
    /// parent.
    /// </summary>
    public override bool OnGazeEnter()
    {
        if (m_disabled || null == mParentItem)
        {
            return false;
        }
        mParentItem.IHandleMessage(MainSceneItem.EItemChildrenMessageType.ItemBkEnter);

        if (mParentItem.mContentType == EContentListType.Web)
        {
            return true;
        }

        return false;
    }

    
    /// <summary>
    /// Returns true only while the parent is a Web tile and this target is not disabled.
    /// </summary>
    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        if (mParentItem.mContentType == EContentListType.Web && !m_disabled )
        {
            return true;
        }
        
        return false;
    }
    
    public override void OnGazeExit()
    {
        if (m_disabled || null == mParentItem )
        {
            return;
        }

        mParentItem.IHandleMessage(MainSceneItem.EItemChildrenMessageType.ItemBkLeave);
    }
    
    /// <summary>
    /// Only Web tiles treat a background click as the action click; video tiles need their action
    /// button.
    /// </summary>
    public override void HandleClick()
    {
        if (mParentItem && mParentItem.mContentType == EContentListType.Web)
        {
            mParentItem.IHandleMessage(MainSceneItem.EItemChildrenMessageType.ItemActionButtonClick);
        }
    }
}
