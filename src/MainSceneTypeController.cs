/*
 * Keeps exactly one of the four content-type buttons highlighted for the current list type.
 * SetContentListType is the entry point and does nothing unless all four buttons are assigned.
 * When they are, SetButtonFocus turns on the matching button's focus image and turns off the other
 * three.
 */
using UnityEngine;

public class MainSceneTypeController : MonoBehaviour {

	public MainSceneTypeBtn m3DTypeButton;
	public MainSceneTypeBtn mVideoTypeButton;
	public MainSceneTypeBtn mWebTypeButton;
    public MainSceneTypeBtn mSearchTypeButton;
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetContentListType(EContentListType _type){
		
		// If any of the four buttons is unassigned, no highlight changes at all, not even on the
		// buttons that are assigned; this keeps SetButtonFocus from dereferencing a null button.
		if( m3DTypeButton == null 
         || mVideoTypeButton == null 
         || mWebTypeButton == null
         || mSearchTypeButton == null)
		{		
			return;
			
		}
        
        SetButtonFocus(_type);
    
	}
	
	void SetButtonFocus(EContentListType _type){
		
		// Video3D maps to m3DTypeButton, VideoVR to mVideoTypeButton, Web to mWebTypeButton and
		// Search to mSearchTypeButton. Any other enum value leaves every focus image as it was.
		switch (_type)
        {
            case EContentListType.Video3D:
                {
                    m3DTypeButton.SetFocusImageEnable(true);
                    mVideoTypeButton.SetFocusImageEnable(false);
                    mWebTypeButton.SetFocusImageEnable( false );
			        mSearchTypeButton.SetFocusImageEnable( false );
                }
                break;
            case EContentListType.VideoVR:
                {
                    m3DTypeButton.SetFocusImageEnable(false);
                    mVideoTypeButton.SetFocusImageEnable(true);
                    mWebTypeButton.SetFocusImageEnable( false );
					mSearchTypeButton.SetFocusImageEnable( false );
                }
                break;
            case EContentListType.Web:
                {
                    m3DTypeButton.SetFocusImageEnable(false);
                    mVideoTypeButton.SetFocusImageEnable(false);
                    mWebTypeButton.SetFocusImageEnable( true );
				    mSearchTypeButton.SetFocusImageEnable( false );
                }
                break;
            case EContentListType.Search:
                {
                    m3DTypeButton.SetFocusImageEnable(false);
                    mVideoTypeButton.SetFocusImageEnable(false);
                    mWebTypeButton.SetFocusImageEnable( false );
				    mSearchTypeButton.SetFocusImageEnable( true );
                }
                break;
        }
		
	}
}
