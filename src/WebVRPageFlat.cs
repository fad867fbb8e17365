/*
 * Turns gaze on a flat web-page quad into pointer input for the XBaseViewPlugin view. Start finds
 * the camera, the World transform and the plugin, registers hover observers that OnDestroy
 * removes, and computes the quad's scaled size and rotated corner points. While the gaze stays,
 * each camera rotation change sends a motion event at the centre of the web display. A small state
 * machine reports true once the gaze has rested on a hovered web element for the threshold time,
 * and HandleClick clicks at that last centre point. A hover exit clears the state and skips the
 * next stay call.
 */
using UnityEngine;

/// <summary>
/// 一般页面,没有滑块的情况下自由的滑动屏幕.
/// </summary>
public class WebVRPageFlat : Teleport
{
    GameObject mCamera;
    private Quaternion mLastRotation;
    Vector2 mCurrPoint;   //每次交互的点
    XBaseViewPlugin mXBaseView;
    float mGoWidth;       //当前按钮的宽
    float mGoHeight;      //当前按钮的高
    float mWebWidth;      //webView 宽
    float mWebHeight;     //webView 高
    bool mCanGaze;  //能 gaze ？
    bool m_bExit;
    public GameObject mPageDownBtn;
    public GameObject mPageUpBtn;

    //--gaze

    Transform mWorldTransform;   //世界坐标系transform, 用了重点面片的位置

    Transform mSelfTransform;    //自身的transform
    Mesh mSelfMesh;              //自身的网格

    Quaternion mWorldQuaternion; //世界坐标系-四元数

    Vector3 mMeshTopLeft;        //网格，上面的左边的点
    Vector3 mMeshBottomLeft;     //网格，下面的左边的点
    Vector3 mMeshTopRight;       //网格，上面的右边的点

    float mGazeStayTime;         //gaze stay 的时间
    /// <summary>
    /// Seconds of summed Time.deltaTime needed in GazeStay before the state switches to
    /// GazeClicking.
    /// </summary>
    float mStaytimeShreshold = 1.0f;

    /// <summary>
    /// Zero is idle, GazeStay is timing, and GazeClicking means the threshold was reached so stay
    /// calls keep reporting true.
    /// </summary>
    private enum StatusValue{ Zero, GazeStay , GazeClicking }; //注视中 hover
    /// <summary>
    /// 当前按钮的 status 值
    /// </summary>
    StatusValue mStatus;

    private void Start()
    {
        mCamera = VRPresenter.Instance.GetCurCamera();
        mWorldTransform = GameObject.Find ("World").transform;
        autoEnterExit = false;
        mXBaseView = FindObjectOfType(typeof(XBaseViewPlugin)) as XBaseViewPlugin;
        // Without the plugin Start stops here, so no observers are registered and the size and
        // corner fields keep their defaults.
        if (!mXBaseView) { return; }

        // 添加鼠标监听包括页面元素滑入滑出事件
        mXBaseView.AddHoverStateObserver(HandleHoverEnterWebElement, HandleHoverExitWebElement);

        //GAZE 相关
        mWorldQuaternion = VRPresenter.Instance.rot;
        mSelfTransform = this.transform;
        mSelfMesh = this.GetComponent<MeshFilter>().sharedMesh;
        // Scaled size of the quad: mesh bounds times local scale, so 10x10 bounds at scale 0.5
        // give 5x5.
        mGoWidth = mSelfMesh.bounds.size.x * mSelfTransform.localScale.x;
        mGoHeight = mSelfMesh.bounds.size.y * mSelfTransform.localScale.y;
        CaculateMeshPoints(mWorldQuaternion);
    }
   
    /// <summary>
    /// Builds the top-left, bottom-left and top-right corners from the local position plus or minus
    /// half the scaled size, then rotates each one about the origin by worldQuaternion.
    /// </summary>
    private void CaculateMeshPoints( Quaternion worldQuaternion)
{
        mMeshTopLeft.x = (mSelfTransform.localPosition.x - mGoWidth / 2);
        mMeshTopLeft.y = (mSelfTransform.localPosition.y + mGoHeight / 2);
        mMeshTopLeft.z = (mSelfTransform.localPosition.z);
        mMeshTopLeft = worldQuaternion * mMeshTopLeft;

        mMeshBottomLeft.x = (mSelfTransform.localPosition.x - mGoWidth / 2);
        mMeshBottomLeft.y = (mSelfTransform.localPosition.y - mGoHeight / 2);
        mMeshBottomLeft.z = (mSelfTransform.localPosition.z);
        mMeshBottomLeft = worldQuaternion * mMeshBottomLeft;

        mMeshTopRight.x = (mSelfTransform.localPosition.x + mGoWidth / 2);
        mMeshTopRight.y = (mSelfTransform.localPosition.y + mGoHeight / 2);
        mMeshTopRight.z = (mSelfTransform.localPosition.z);
        mMeshTopRight = worldQuaternion * mMeshTopRight;
    }

    private void OnDestroy()
    {
        if(mXBaseView)
        {
            mXBaseView.RemoveHoverStateObserver(HandleHoverEnterWebElement, HandleHoverExitWebElement);
        }
    }

    void Update()
    {

    }
    /// <summary>
    /// Uses Heron's formula to get the area from the three side lengths, then height = 2*area/base.
    /// Point (0,1,0) and line (0,0,0)-(2,0,0) give sides 2, 1 and 2.236, s = 2.618, area 1 and
    /// distance 1. The endpoints must differ because the line length is the divisor.
    /// </summary>
    private float DistanceFromPointToLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
    {
        float lineDistance = (lineEnd - lineStart).magnitude;
        float distanceOne = (point - lineStart).magnitude;
        float distanceTwo = (point - lineEnd).magnitude;
        float helenF = (lineDistance + distanceOne + distanceTwo) / 2.0f;
        return (2.0f / lineDistance * Mathf.Sqrt(helenF * (helenF - lineDistance) *
                                                 (helenF - distanceOne) * (helenF - distanceTwo)));
    }

    private void HandleHoverEnterWebElement(object sender, WebModuleArgs args)
    {
        mCanGaze = true;
    }

    private void HandleHoverExitWebElement(object sender, WebModuleArgs args)
    {
        mCanGaze = false;
        // Consumed by the next OnGazeStay call, which returns false once before normal timing
        // resumes.
        m_bExit = true;
        ClearGazeStatus();
    }

    /// <summary>
    /// 某类按钮，点击事件的具体处理（目前这个是滚轮的上下的点击事件的共同的处理方式）
    /// </summary>
    public override void HandleClick()
    {
        if (!mXBaseView) { return; }
        // mCurrPoint holds the display centre last set in OnGazeStay, so the click lands there;
        // before any stay call it is (0,0).
        mXBaseView.ClickEvent(mCurrPoint.x, mCurrPoint.y);
    }

	/// <summary>
	/// Tells the plugin that gaze entered the page at (0,0) and always returns false; disabled
	/// instances skip the notification.
	/// </summary>
	public override bool OnGazeEnter(){//gaze enter
        base.OnGazeEnter();
        if (m_disabled)
        {   return false;   }
        if (mXBaseView)
        {
            mXBaseView.SetGazeEnterExitWebPage(0.0f,0.0f,true);
        }
		return false;
	}
	public override bool OnGazeStay (Vector3 intersectionPosition)//gaze stay
	{
        base.OnGazeStay(intersectionPosition);
        if (m_disabled)
        {
            return false;
        }

        if (mCamera)
        {
            Quaternion currRotation = mCamera.transform.rotation;
            // The display size is read again on each change, so the centre follows any resize.
            // mLastRotation is only updated when the plugin exists.
            if(currRotation != mLastRotation)  //只有在发生偏移的时候，才会让mouse move
            {
                if (mXBaseView)
                {
                    mWebWidth = mXBaseView.GetDisplayWidth();
                    mWebHeight = mXBaseView.GetDisplayHeight();
                    mCurrPoint.x = 0.5f * mWebWidth;
                    mCurrPoint.y = 0.5f * mWebHeight;
                    mXBaseView.GenericMotionEvent(mCurrPoint.x, mCurrPoint.y);
                    mLastRotation = currRotation;
                }
            }
        }

        // After a hover exit one stay call is skipped and the flag flips back.
        if (m_bExit)
        {
            m_bExit = !m_bExit;
            return false;
        }

        if (!mCanGaze)
        {
            ClearGazeStatus();
            return false;
        }
        // Example: on a hovered element the first call moves Zero to GazeStay. At 60 fps each
        // later call adds about 0.0167 s, so roughly 60 calls later the 1.0 threshold is reached
        // and true is returned.
        if (mStatus == StatusValue.Zero)
        {
            mStatus = StatusValue.GazeStay;
            mGazeStayTime = 0.0f;
            return false;
        }
        if (mStatus == StatusValue.GazeStay)
        {
            mGazeStayTime += Time.deltaTime;
            if (mGazeStayTime >= mStaytimeShreshold)
            {
                mStatus = StatusValue.GazeClicking;
                return true;
            }
            return false;
        }
        // Stays true on every call until a hover exit or the loss of mCanGaze resets the state
        // through ClearGazeStatus.
        if (mStatus == StatusValue.GazeClicking)
        {
            return true;
        }
        return false;
	}
	/// <summary>
	/// Tells the plugin that gaze left the page; the stay state is not reset here, only by a hover
	/// exit or lost hover.
	/// </summary>
	public override void OnGazeExit(){//gaze exit
        base.OnGazeExit();
        if (m_disabled)
        {   return; }

        if (mXBaseView)
        {
            mXBaseView.SetGazeEnterExitWebPage(0.0f,0.0f,false);
        }
    }

    /// <summary>
    /// 清除 gaze 状态
    /// </summary>
    private void ClearGazeStatus()
    {
        // Going back to Zero means the next stay call starts timing again from zero.
        mStatus = StatusValue.Zero;
        mGazeStayTime = 0.0f;
    }

	
}
