/*
 * Maps where a gaze ray hits a flat rectangular mesh to pixel coordinates on a web view plugin,
 * and turns a steady gaze into a dwell click. Start caches the plugin, the mesh's scaled width and
 * height, and three rotated corners of the rectangle. OnGazeStay measures the hit point's distance
 * to the left and top edges, scales it to the page's display size and forwards a motion event.
 * Hover enter and exit callbacks from the plugin open and close gazing, and a three-state machine
 * times the dwell. HandleClick sends a click at the last mapped point.
 */
using UnityEngine;

public class WebPageFlat : Teleport
{

    void Start()
    {
        mCamera = VRPresenter.Instance.GetCurCamera();
        mWorldTransform = GameObject.Find("World").transform;
        autoEnterExit = false;
        mXBaseView = FindObjectOfType<XBaseViewPlugin>();
        // Without the plugin Start stops here, so the transform, mesh size and corners stay unset.
        // OnGazeStay and HandleClick both skip their plugin work in that case.
        if (!mXBaseView)
        {
            return;
        }

        // OnDestroy removes these same two handlers. Delegates that point to the same instance
        // method compare equal, so the fresh delegate objects made there still match these.
        mXBaseView.AddHoverStateObserver(new System.EventHandler<WebModuleArgs>(HandleHoverEnterWebElement),
                         new System.EventHandler<WebModuleArgs>(HandleHoverExitWebElement));

		mWorldQuaternion = VRPresenter.Instance.rot;
        mSelfTransform = transform;
        mSelfMesh = GetComponent<MeshFilter>().sharedMesh;
        // Size is the mesh bounds times this object's own local scale; parent scale is not
        // applied. For example, a 10-unit-wide mesh at scale 0.2 gives a width of 2.
        mGoWidth = mSelfMesh.bounds.size.x * mSelfTransform.localScale.x;
        mGoHeight = mSelfMesh.bounds.size.y * mSelfTransform.localScale.y;

        CaculateMeshPoints(mWorldQuaternion);

    }

    /// <summary>
    /// Builds the top-left, bottom-left and top-right corners from the local position plus or minus
    /// half the width and height, all at the position's z, then rotates each one by the given
    /// quaternion. No bottom-right corner is built because only the left and top edges are
    /// measured. mMeshPosition records the position the corners came from, so OnGazeStay can detect
    /// a move.
    /// </summary>
    private void CaculateMeshPoints(Quaternion worldQuaternion)
    {
        mMeshPosition = mSelfTransform.localPosition;
        mMeshTopLeft.x = mSelfTransform.localPosition.x - mGoWidth / 2.0f; mMeshTopLeft.y = mSelfTransform.localPosition.y + mGoHeight / 2.0f; mMeshTopLeft.z = mSelfTransform.localPosition.z; mMeshTopLeft = worldQuaternion * mMeshTopLeft;
        mMeshBottomLeft.x = mSelfTransform.localPosition.x - mGoWidth / 2.0f; mMeshBottomLeft.y = mSelfTransform.localPosition.y - mGoHeight / 2.0f; mMeshBottomLeft.z = mSelfTransform.localPosition.z; mMeshBottomLeft = worldQuaternion * mMeshBottomLeft;
        mMeshTopRight.x = mSelfTransform.localPosition.x + mGoWidth / 2.0f; mMeshTopRight.y = mSelfTransform.localPosition.y + mGoHeight / 2.0f; mMeshTopRight.z = mSelfTransform.localPosition.z; mMeshTopRight = worldQuaternion * mMeshTopRight;
    }

    void OnDestroy()
    {
        if (mXBaseView)
        {
            mXBaseView.RemoveHoverStateObserver(new System.EventHandler<WebModuleArgs>(HandleHoverEnterWebElement),
                             new System.EventHandler<WebModuleArgs>(HandleHoverExitWebElement));

        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Uses Heron's formula: the triangle's area divided by half the base gives the height over the
    /// infinite line through the two points, without a sign. Example: point (0,1,0) with a line
    /// from (0,0,0) to (2,0,0) gives a=2, b=1, c≈2.236 and p≈2.618. The root is about 1, so the
    /// distance is (2/2)·1 = 1.
    /// </summary>
    float DistanceFromPointToLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
    {
        float a = (lineEnd - lineStart).magnitude;
        float b = (point - lineStart).magnitude;
        float c = (point - lineEnd).magnitude;
        float p = (a + b + c) / 2;
        return (2 / a) * Mathf.Sqrt(p * (p - a) * (p - b) * (p - c));
    }

    void HandleHoverEnterWebElement(object sender, WebModuleArgs args)
    {
        mCanGaze = true;
    }

    void HandleHoverExitWebElement(object sender, WebModuleArgs args)
    {
        mCanGaze = false;
        // m_bExit makes the next OnGazeStay return false once, then clears.
        m_bExit = true;
        ClearGazeStatus();
    }

    public override void HandleClick()
    {
        if (!mXBaseView) { return; }
        // Uses the point from the last OnGazeStay that remapped the gaze; it stays (0,0) until the
        // first one.
        mXBaseView.ClickEvent(mCurrPoint.x, mCurrPoint.y);
    }

    public override bool OnGazeEnter()
    {
        base.OnGazeEnter();
        if (m_disabled) { return false; }
        if (mXBaseView)
        {
            mXBaseView.SetGazeEnterExitWebPage(0.0f, 0.0f, true);
        }
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        base.OnGazeStay(intersectionPosition);
        if (m_disabled) { return false; }
        if (mCamera)
        {
            Quaternion rot = mCamera.transform.rotation;
            // Remapping runs only when the camera rotation differs from the last rotation that was
            // processed, so a still head sends no repeated motion events.
            if (rot != mLastRotation && mXBaseView)
            {
                Quaternion worldQuaternion = mWorldTransform.localRotation;
                // The corners are cached, and they are rebuilt only when the World rotation or the
                // page's place (its distance) changes.
                if (mWorldQuaternion != worldQuaternion || mMeshPosition != mSelfTransform.localPosition)
                {
                    CaculateMeshPoints(worldQuaternion);
                    mWorldQuaternion = worldQuaternion;
                }
                // DX is the distance to the left edge and DY is the distance to the top edge, so y
                // grows downward from the page's top.
                float distanceDX = DistanceFromPointToLine(intersectionPosition, mMeshBottomLeft, mMeshTopLeft);
                float distanceDY = DistanceFromPointToLine(intersectionPosition, mMeshTopLeft, mMeshTopRight);
                mWebWidth = mXBaseView.GetDisplayWidth();
                mWebHeight = mXBaseView.GetDisplayHeight();
                // Example: with a width of 2 units, a display width of 1280 and a distance of 0.5
                // from the left edge, x = 0.5·1280/2 = 320.
                mCurrPoint.x = distanceDX * mWebWidth / mGoWidth;
                mCurrPoint.y = distanceDY * mWebHeight / mGoHeight;

                // The optional page buttons follow the plugin's scroll limits each time the gaze
                // is remapped.
                if (mPageUpBtn != null)
                {
                    if (mXBaseView.CanScrollUp())
                    {
                        mPageUpBtn.SetActive(true);
                    }
                    else
                    {
                        mPageUpBtn.SetActive(false);
                    }
                }

                if (mPageDownBtn != null)
                {
                    if (mXBaseView.CanScrollDown())
                    {
                        mPageDownBtn.SetActive(true);
                    }
                    else
                    {
                        mPageDownBtn.SetActive(false);
                    }
                }
                mXBaseView.GenericMotionEvent(mCurrPoint.x, mCurrPoint.y);
                mLastRotation = rot;
            }
        }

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

        // Zero only arms the timer. GazeStay adds up frame time until it reaches the threshold,
        // which is 1.0 s by default (about 60 frames at 60 fps), then switches to GazeClicking.
        // From then on every call returns true until ClearGazeStatus resets the state.
        switch (mStatus)
        {
            case StatusValue.Zero:
                mStatus = StatusValue.GazeStay;
                mGazeStayTime = 0.0f;
                return false;

            case StatusValue.GazeStay:
                mGazeStayTime += Time.deltaTime;
                if (mGazeStayTime >= mStaytimeShreshold)
                {
                    mStatus = StatusValue.GazeClicking;
                    return true;
                }
                return false;

            case StatusValue.GazeClicking:
                return true;

            default:
                return false;
        }
    }

    public override void OnGazeExit()
    {
        base.OnGazeExit();
        if (m_disabled) { return; }
        if (mXBaseView)
        {
            mXBaseView.SetGazeEnterExitWebPage(0.0f, 0.0f, false);
        }
    }


    void ClearGazeStatus()
    {
        mStatus = StatusValue.Zero;
        mGazeStayTime = 0.0f;
    }

    enum StatusValue
    {
        Zero,
        GazeStay,
        GazeClicking
    }
    GameObject mCamera;
    float mStaytimeShreshold = 1.0f;
    Quaternion mLastRotation;
    Vector2 mCurrPoint;
    XBaseViewPlugin mXBaseView;
    float mGoWidth;
    float mGoHeight;
    float mWebWidth;
    float mWebHeight;
    bool mCanGaze;

    bool m_bExit;
    public GameObject mPageDownBtn = null;
    public GameObject mPageUpBtn = null;

    Transform mWorldTransform;
	Transform mSelfTransform;
    Mesh mSelfMesh;
    Quaternion mWorldQuaternion;
    Vector3 mMeshTopLeft;
    Vector3 mMeshBottomLeft;
    Vector3 mMeshTopRight;
    Vector3 mMeshPosition;

    private float mGazeStayTime;
    private StatusValue mStatus;
}
