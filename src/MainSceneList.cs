/*
 * Manages one of four pages that rotate through animation slots 0..3. Slot 2 is the front page,
 * drawn with sorting order 2, with its raycaster and item colliders on; slot 0 is the hidden
 * state. IPageFlip moves the slot by one and fires a named animator trigger, and a page leaving
 * slot 0 reloads content that continues from a neighbouring list. Init builds or resets the
 * ListRange, clears all items and asks the controller for data, which returns through
 * DistributeVideoData or DistributeWebData.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneList : MonoBehaviour {

    /// <summary>
    /// Slot numbers: 2 is the front page, 0 the hidden state, and 1 and 3 the side positions.
    /// </summary>
    static int gMiddleRotationIndex = 2;

    static int gNullStateBehideIndex = 0;
    static int gLeftStateIndex = 1;
    static int gRightStateIndex = 3;
    
    static string mFlipLeftStringKey = "left";
    static string mFlipRightStringkey = "right";
    static string mLoadStateKey = "loadState";
    static string mBackToNull = "backToNull";

    /// <summary>
    /// Trigger names indexed by the destination slot, so the left array at index 3 is "0and3left".
    /// </summary>
    static string[] mFlipLeftStringArray = { "1and0left", "2and1left", "3and2left", "0and3left" };
    static string[] mFlipRightStringArray = { "0and3right", "1and0right", "2and1right", "3and2right" };

    enum EAnimationTransferType
    {
        PageFlipLeft = 0,
        PageFlipRight,
        Reset
    }

    /// <summary>
    /// Page size handed to ListRange when the range is first created; SetContentListType overwrites
    /// it.
    /// </summary>
    public int mStartContentRange = 8;
    public int mStartInContentIndex;
    public int mStartInAnimationRotationIndex;
    private int mAnimationRotationAmount = 4;
    public MainSceneItem[] mItems;

    private int mNowInContentIndex;
    private int mNowInAnimationRotationIndex;

    public Animator mAnimator;

    private MainSceneDataType.ListRange mRange;

    public EContentListType mContentListType;
    void OnEnable()
    {
    }

    public void IPageFlip(MainSceneDataType.EPageFlippingType _flipType)
    {
        int animationIndex = mNowInAnimationRotationIndex;
        string flipStr = string.Empty;
        switch (_flipType)
        {
            case MainSceneDataType.EPageFlippingType.left:
                {
                    // Adding the slot count before the modulo keeps the result in 0..3. For
                    // example, left from 0 gives (0-1+4)%4 = 3 and fires "0and3left"; right from 3
                    // gives (3+1+4)%4 = 0 and fires "0and3right".
                    animationIndex = (animationIndex - 1 + mAnimationRotationAmount) % mAnimationRotationAmount;
                    flipStr = mFlipLeftStringArray[animationIndex];
                }
                break;
            case MainSceneDataType.EPageFlippingType.right:
                {
                    animationIndex = (animationIndex + 1 + mAnimationRotationAmount) % mAnimationRotationAmount;
                    flipStr = mFlipRightStringArray[animationIndex];
                }
                break;
        }

        // A page leaving the hidden slot is refilled. Its content starts at the next page index,
        // for the same direction, of the list the controller returns for the target slot. From 0
        // the target is always 1 or 3, never the front, so no colliders are opened here.
        if( mNowInAnimationRotationIndex == gNullStateBehideIndex )
        {
            //find An rotation animation rotation index 
            MainSceneList _list = MainSceneViewController.Instance.FindMainSceneListByAnimationRotationIndex(animationIndex);
            if( _list )
            {
                //find the  content top index. and set the content range.
                mNowInContentIndex = _list.GetNextPageIndex(_flipType);
                Init( mNowInContentIndex, animationIndex , false);
            }
        }
        else
        {
            foreach (MainSceneItem _item in mItems)
            {
                // Pages already showing content only switch collider state: open when landing on
                // the front slot, closed otherwise.
                if (animationIndex != gMiddleRotationIndex)
                {
                    _item.CloseCollider();
                }
                else
                {
                    _item.OpenCollider();
                }
            }
        }


        //reset animation foucus state.
        GraphicRaycaster _gr = GetComponent<GraphicRaycaster>();

        // Only the front page draws above the others and takes raycasts.
        if (animationIndex == gMiddleRotationIndex)
        {
            GetComponent<Canvas>().sortingOrder = gMiddleRotationIndex;
            if (_gr)
            {
                _gr.enabled = true;
            }
            
        }
        else
        {
            GetComponent<Canvas>().sortingOrder = 0;

            if (_gr)
            {
                _gr.enabled = false;
            }
        }

        mNowInAnimationRotationIndex = animationIndex;
        mAnimator.SetTrigger(flipStr);
    }
    private void Transfer( int _changContentIndex, int _animationRotationIndex )
    {
        if( mRange == null)
        {
            mRange = new MainSceneDataType.ListRange( _changContentIndex, mStartContentRange );
        }
        else
        {
            mRange.ResetRange( _changContentIndex );
        }
    }

    private void Init( int _initiaContentlIndex, int _initialAnimationRotationIndex, bool _initImageAllSet )
    {
        if (mRange == null)
        {
            mRange = new MainSceneDataType.ListRange(_initiaContentlIndex, mStartContentRange);
        }
        else
        {
            mRange.ResetRange(_initiaContentlIndex);
        }


        if (mContentListType == EContentListType.Web)
        {
            // Web lists replace the range bounds with the ones the controller returns for this
            // start index and size.
            MainSceneViewController.STRange _requestionRange = MainSceneViewController.Instance.ChildRequstRange(_initiaContentlIndex, mStartContentRange, mContentListType );
            mRange.SetStartAndEndRange(_requestionRange.startRange, _requestionRange.endRange);
        }

        mNowInAnimationRotationIndex = _initialAnimationRotationIndex;

        // Every item takes this list's type and is cleared before the request, so stale tiles show
        // the placeholder until new data arrives.
        foreach (MainSceneItem item in mItems)
        {
            item.mContentType = mContentListType;
            item.SetInitImage();

        }
        MainSceneViewController.STCategory _category = MainSceneViewController.Instance.GetCategory();

        // No request is made when the start lies outside 0..count-1; for example, a start of 16
        // with a category count of 16 leaves the page empty.
        if (mRange.GetStartRange() < 0)
        {
            return;
        }


        if (mRange.GetStartRange() >= _category.count)
        {
            return;
        }


        // An exception from the request is logged, and the page stays empty.
        try
        {
            MainSceneViewController.Instance.RequestData(mRange.GetStartRange(), mRange.GetEndRange());
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }


    /// <summary>
    /// Forces the animator back to nullState unless it is already there, sets loadState to the
    /// start slot and reloads the start content. The page gets front-page sorting and open
    /// colliders only when it starts in slot 2.
    /// </summary>
    public void Reset( bool init = false)
    {
        if (!mAnimator.GetCurrentAnimatorStateInfo(0).IsName("nullState"))
        {
            mAnimator.SetTrigger(mBackToNull);
        }

        mAnimator.SetInteger(mLoadStateKey, mStartInAnimationRotationIndex);
        MainSceneViewController.Instance.ResetFlag = true;
        Init( mStartInContentIndex, mStartInAnimationRotationIndex,true);
        if ( mStartInAnimationRotationIndex == gMiddleRotationIndex )
        {
            GetComponent<Canvas>().sortingOrder = gMiddleRotationIndex;
            OpenAllCollider();
        }
        else
        {
            GetComponent<Canvas>().sortingOrder = 0;
            CloseAllCollider();
        }
    }

    /// <summary>
    /// Before the first Init there is no range, and the range getters return -1.
    /// </summary>
    public int GetContentLowRange()
    {
        if( null != mRange )
        {
            return mRange.GetStartRange();
        }

        return -1;
    }

    public int  GetContentMaxRange()
    {
        if( null != mRange )
        {
            return mRange.GetEndRange();
        }

        return -1;
    }

    public int GetNextPageIndex( MainSceneDataType.EPageFlippingType _pageFlippingType )
    {
        if( null != mRange )
        {
            return mRange.GetNextRangeIndex( _pageFlippingType );
        }

        return -1;
    }

    public bool IsInRange( int _lowIndex )
    {
        if( null != mRange)
        {
            return mRange.InRange( _lowIndex );
        }

        return false;
    }
    public int GetAnimationRotationIndex()
    {
        return mNowInAnimationRotationIndex;
    }

    public int GetContentIndex()
    {
        return mNowInContentIndex;
    }

    void DoAnimationTransfer( EAnimationTransferType _animationTransferType )
    {
        switch( _animationTransferType )
        {
            case EAnimationTransferType.PageFlipLeft:
            break;
            case EAnimationTransferType.PageFlipRight:
            break;
            case EAnimationTransferType.Reset:
            break;
        }
        
    }
    
    public void DistributeVideoData( VideoListArgs _args )
    {
        // Entries are placed by their offset from this page's start. For example, a range start of
        // 16 and data starting at 18 put the first entry in mItems[2]; offsets that reach
        // mItems.Length are dropped.
        int _lowIndex = (int)_args.range.x;
        int _adjust = _lowIndex - mRange.GetStartRange();
        foreach (VideoInfo info in _args.data)
        {
            if (_adjust < mItems.Length)
            {
                mItems[_adjust].SetVideoInfo(info);
            }

            _adjust++;
        }
    }
    public void DistributeWebData( WebListArgs _args )
    {
        int _lowIndex = (int)_args.range.x;
        int _adjust = _lowIndex - mRange.GetStartRange();
        foreach (WebInfo info in _args.data)
        {
            if (_adjust < mItems.Length)
            {
                mItems[_adjust].SetWebInfo(info);
            }

            _adjust++;
        }
    }

    public void CloseAllCollider()
    {
        GraphicRaycaster _gr = GetComponent<GraphicRaycaster>();

        if (_gr)
        {
            _gr.enabled = false;
        }

        foreach (MainSceneItem _item in mItems)
        {
            _item.CloseCollider();
        }
    }

    public void OpenAllCollider()
    {
        GraphicRaycaster _gr = GetComponent<GraphicRaycaster>();

        if (_gr)
        {
            _gr.enabled = true;
        }

        foreach (MainSceneItem _item in mItems)
        {
            _item.OpenCollider();
        }
    }

    /// <summary>
    /// Page sizes are 9 for VideoVR, 8 for Video3D and Search, and for Web 6 when the start index
    /// is 0, otherwise 10. ResetRange receives only a start index, so once the range exists a new
    /// size reaches ListRange only through the Web request path.
    /// </summary>
    public void SetContentListType( EContentListType _type)
    {
        mContentListType = _type;
        switch(_type)
        {
            case EContentListType.VideoVR:
                {
                    mStartContentRange = 9;
                }
                break;
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    mStartContentRange = 8;
                }
                break;
            case EContentListType.Web:
                {
                    if( mStartInContentIndex == 0 )
                    {
                        mStartContentRange = 6;
                    }
                    else
                    {
                        mStartContentRange = 10;
                    }
                }
                break;
        }
    }
    
}
