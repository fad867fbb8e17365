/*
 * Maps the point where gaze hits a flat mesh onto XBaseViewPlugin page coordinates and sends
 * motion events and clicks there. It also fades a control area and the reticle in or out depending
 * on where on the mesh the gaze lands. Start caches the camera, World and three mesh corners. When
 * the camera has turned, OnGazeStay measures the hit point's distance to the left and top edges
 * and scales it to the page size. Hover callbacks from the web view decide what OnGazeStay
 * returns, and the control area's fades run as named coroutines guarded by a three-state flag.
 */
using System.Collections;
using UnityEngine;

public class WebImaxTeleport : Teleport
{
    public GameObject m_LockObject;
    public GameObject m_UnLockObject;
    public GameObject m_playCtrlArea;
    public GameObject m_videoName;
    public GameObject m_SceneCtrlCanvas;
    public GameObject m_InputBarCanvas;
    public ReticleCtrl m_ReticleCtrl;

    bool m_showReticle = true;
    int m_showPlayCtrl = -1; // 界面显示状态.  1:显示，0:隐藏，-1:未隐藏也未显示.
    /// <summary>
    /// Set by Disable and cleared by Enable; while set, HideReticle does nothing, and gazing at the
    /// centre region shows the reticle instead of hiding the controls.
    /// </summary>
    bool m_stop;

    private BtnColorCtrl m_PlayerColorCtrl;
    private BtnColorCtrl m_BtnColorCtrlCanvas;
    private BtnColorCtrl m_InputBarColorCtrlCanvas;

    private GameObject mCamera;
    /// <summary>
    /// Camera rotation at the last mapped point; OnGazeStay remaps only when the camera has turned
    /// since then.
    /// </summary>
    private Quaternion mLastRotation;
    /// <summary>
    /// Gaze point in web page coordinates, measured from the top-left corner; HandleClick sends it
    /// as the click position.
    /// </summary>
    private Vector2 mCurrPoint;
    private XBaseViewPlugin mXBaseView;

    private float mGoWidth;            // GameObject width
    private float mGoHeight;            // GameObject height
    private float mWebWidth;            // 网页的尺寸
    private float mWebHeight;           // 网页的尺寸

    private bool mCanGaze;

    private bool m_bExit;

    void Start()
    {
        mCamera = VRPresenter.Instance.GetCurCamera();
        mWorldTransform = GameObject.Find("World").transform;
        mWorldQuaternion = VRPresenter.Instance.rot;

        mSelfTransform = transform;
        mSelfMesh = GetComponent<MeshFilter>().sharedMesh;

        autoEnterExit = false;

        mXBaseView = FindObjectOfType<XBaseViewPlugin>();
        // Without a web view nothing below runs: no hover observer, no mesh size or corners, no
        // colour control lookup and no initial hide.
        if (!mXBaseView)
            return;

        mXBaseView.AddHoverStateObserver(HandleHoverEnterWebElement, HandleHoverExitWebElement);

        // Mesh bounds times local scale give the displayed size; for example, bounds of 10 by 5
        // with a scale of 0.2 give 2 by 1.
        mGoWidth = mSelfMesh.bounds.size.x * mSelfTransform.localScale.x;
        mGoHeight = mSelfMesh.bounds.size.y * mSelfTransform.localScale.y;

        CaculateMeshPoints(mWorldQuaternion);

        if(m_playCtrlArea)
        {
            m_PlayerColorCtrl = m_playCtrlArea.GetComponent<BtnColorCtrl>();
        }
        if (m_SceneCtrlCanvas)
        {
            m_BtnColorCtrlCanvas = m_SceneCtrlCanvas.GetComponentInChildren<BtnColorCtrl>(true);

            if (m_PlayerColorCtrl)
            {
                m_PlayerColorCtrl.Bind(m_BtnColorCtrlCanvas);
            }
        }

        if(m_InputBarCanvas)
        {
            m_InputBarColorCtrlCanvas = m_InputBarCanvas.GetComponentInChildren<BtnColorCtrl>(true);

            if (m_PlayerColorCtrl)
            {
                m_PlayerColorCtrl.Bind(m_InputBarColorCtrlCanvas);
            }
        }

        // OnEnable has already started a 0.5 s hide before Start runs; this call passes 2, and
        // both start the same named coroutines.
        HideCtrlArea(2);
    }

    private Transform mWorldTransform;
    private Transform mSelfTransform;
    private Mesh mSelfMesh;
    private Quaternion mWorldQuaternion;

    private Vector3 mMeshTopLeft;     // GameObject的左上坐标
    private Vector3 mMeshBottomLeft;  // GameObject的左下坐标
    private Vector3 mMeshTopRight;    // GameObject的右上坐标

    /// <summary>
    /// Corners are the local position plus or minus half the size, rotated about World's origin;
    /// the left edge yields the horizontal distance and the top edge the vertical one.
    /// </summary>
    private void CaculateMeshPoints(Quaternion worldQuaternion)
    {
        // 计算相对坐标系统 (topLeft / bottomLeft / topRight)
        mMeshTopLeft.x = mSelfTransform.localPosition.x - mGoWidth / 2;
        mMeshTopLeft.y = mSelfTransform.localPosition.y + mGoHeight / 2;
        mMeshTopLeft.z = mSelfTransform.localPosition.z;
        mMeshTopLeft = worldQuaternion * mMeshTopLeft;

        mMeshBottomLeft.x = mSelfTransform.localPosition.x - mGoWidth / 2;
        mMeshBottomLeft.y = mSelfTransform.localPosition.y - mGoHeight / 2;
        mMeshBottomLeft.z = mSelfTransform.localPosition.z;
        mMeshBottomLeft = worldQuaternion * mMeshBottomLeft;

        mMeshTopRight.x = mSelfTransform.localPosition.x + mGoWidth / 2;
        mMeshTopRight.y = mSelfTransform.localPosition.y + mGoHeight / 2;
        mMeshTopRight.z = mSelfTransform.localPosition.z;
        mMeshTopRight = worldQuaternion * mMeshTopRight;
    }

    public void OnEnable()
    {
        // 界面在准星指向之前就隐藏！
        HideCtrlArea(0.5f);
    }
    public void OnDisable()
    {
        // Puts the flag in the in-between state, so ShowPlayCtrlArea and HidePlayCtrlArea do
        // nothing until a hide coroutine sets it to 0.
        m_showPlayCtrl = -1;
    }

    void OnDestroy()
    {
        if (!mXBaseView)
            return;

        mXBaseView.RemoveHoverStateObserver(HandleHoverEnterWebElement, HandleHoverExitWebElement);
    }

    /// <summary>
    /// Perpendicular distance from point to the line through the two ends: Heron's formula gives
    /// the triangle's area, and 2 × area / a is its height. Example: ends (0,0,0) and (0,4,0) with
    /// point (3,0,0) give a=4, b=3, c=5, p=6, area 6, result 3.
    /// </summary>
    float DistanceFromPointToLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
    {
        //计算边长a，边长b，边长c
        float a = (lineEnd - lineStart).magnitude;
        float b = (point - lineStart).magnitude;
        float c = (point - lineEnd).magnitude;

        //半周长
        float p = (a + b + c) / 2;

        //海伦公式求面积
        return 2 / a * Mathf.Sqrt(p * (p - a) * (p - b) * (p - c));
    }

    private void HandleHoverEnterWebElement(object sender, WebModuleArgs args)
    {
        mCanGaze = true;
    }
    private void HandleHoverExitWebElement(object sender, WebModuleArgs args)
    {
        mCanGaze = false;

        m_bExit = true;
    }

    public override void HandleClick()
    {
        if (!mXBaseView)
            return;

        // Uses the point from the last OnGazeStay that remapped, which is refreshed only when the
        // camera rotation changes.
        mXBaseView.ClickEvent(mCurrPoint.x, mCurrPoint.y);
    }

    public override bool OnGazeEnter()
    {
        base.OnGazeEnter();
        if (m_disabled)
            return false;

        if (mXBaseView)
        {
            mXBaseView.SetGazeEnterExitWebPage(0, 0, true);
        }

        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        base.OnGazeStay(intersectionPosition);
        if (m_disabled)
            return false;

        if (mCamera)
        {
            var bRotationChange = false;
            var currRotation = mCamera.transform.rotation;
            if (currRotation != mLastRotation)
                bRotationChange = true;

            if (bRotationChange)
            {
                var camPos = mCamera.transform.position;

                Quaternion worldQuaternion = mWorldTransform.localRotation;
                // Rebuilds the corners only when World's local rotation differs from the one they
                // were last built with.
                if (mWorldQuaternion != worldQuaternion)
                {
                    CaculateMeshPoints(worldQuaternion);
                    mWorldQuaternion = worldQuaternion;
                }

                // distanceDX is the distance to the left edge and distanceDY the distance to the
                // top edge, both in world units, so (0,0) is the top-left corner.
                float distanceDX = DistanceFromPointToLine(intersectionPosition, mMeshBottomLeft, mMeshTopLeft);
                float distanceDY = DistanceFromPointToLine(intersectionPosition, mMeshTopLeft, mMeshTopRight);

                CheckDetailVisibility(new Vector2(distanceDX, distanceDY), new Vector2(mGoWidth, mGoHeight));

                // 计算网页的当前点
                // 按webwidth vs goWidth 计算出的比例点, 就是web网页上点.注意，这样的算法会隐含要求网页container区域的宽高比和整个网页要保持严格一致！
                // height也是一样. 这样作的目的，就是为了当网页超出container区域时候，还能准确定位事件在网页上的位置。
                if (mXBaseView)
                {
                    mWebWidth = mXBaseView.GetDisplayWidth();
                    mWebHeight = mXBaseView.GetDisplayHeight();

                    // Scales the world distance by page size over mesh size. Example: distanceDX
                    // 0.5 on a mesh 2 wide with a display width of 1280 gives x = 320.
                    mCurrPoint.x = distanceDX * mWebWidth / mGoWidth;
                    mCurrPoint.y = distanceDY * mWebHeight / mGoHeight;

                    mXBaseView.GenericMotionEvent(mCurrPoint.x, mCurrPoint.y);

                    mLastRotation = currRotation;
                }
            }
        }

        // Consumes the exit flag: OnGazeStay returns false once right after a hover exit, then
        // returns mCanGaze again.
        if (m_bExit)
        {
            m_bExit = !m_bExit;
            return false;
        }

        return mCanGaze;
    }
    public override void OnGazeExit()
    {
        base.OnGazeExit();
        if (m_disabled)
            return;

        if (mXBaseView)
        {
            mXBaseView.SetGazeEnterExitWebPage(0, 0, false);
        }

        ShowReticle();
        ShowPlayCtrlArea();
    }

    void ShowReticle()
    {
        if (!m_showReticle)
        {
            if (m_ReticleCtrl != null)
                m_ReticleCtrl.ShowReticle(true);
            m_showReticle = true;
        }
    }
    void HideReticle()
    {
        if (m_stop) return;

        if (m_showReticle)
        {
            if (m_ReticleCtrl != null)
                m_ReticleCtrl.ShowReticle(false);
            m_showReticle = false;
        }
    }

    public void Enable()
    {
        m_stop = false;
    }
    public void Disable()
    {
        m_stop = true;
    }

    /// <summary>
    /// Hides the reticle and the controls only when m_LockObject is active and the point lies in
    /// the central 80% on both axes. When unlocked it only shows the reticle; when locked near an
    /// edge it shows both. Example: pos (0.15, 0.5) in size (1, 1) hides, while (0.05, 0.5) shows.
    /// </summary>
    private void CheckDetailVisibility(Vector2 pos, Vector2 size)
    {
        bool lockFlag = false;
        if (m_LockObject != null && m_LockObject.activeSelf)
        {
            lockFlag = true;
        }

        if (!lockFlag)
        {
            ShowReticle();
        }
        else if (0.1f < (pos.x / size.x) && (pos.x / size.x) < 0.9f && (0.1 < pos.y / size.y) && (pos.y / size.y) < 0.9f)
        {
            if (!m_stop)
            {
                HideReticle();
                HidePlayCtrlArea();
            }
            else
                ShowReticle();
        }
        else
        {
            ShowReticle();
            ShowPlayCtrlArea();
        }
    }

    private void HideCtrlArea(float time = 0.1f)
    {
        StartCoroutine("_HidePlayCtrlArea", time);
        StartCoroutine("_HideVideoNameArea", time);
    }
    // 显示控制界面
    private void ShowPlayCtrlArea()
    {
        // 原为隐藏状态
        if (m_showPlayCtrl == 0)
        {
            // Runs only from the hidden state (0); the flag stays at -1 while the fade-in runs, so
            // repeated calls during it start nothing.
            StopCoroutine("_HidePlayCtrlArea");
            StartCoroutine("_ShowPlayCtrlArea");
            m_showPlayCtrl = -1;    // 未隐藏也未显示.
        }
    }
    private void HidePlayCtrlArea(float time = 0.1f)
    {
        // 原为显示状态
        if (m_showPlayCtrl == 1)
        {
            StopCoroutine("_ShowPlayCtrlArea");
            StartCoroutine("_HidePlayCtrlArea", time);
            m_showPlayCtrl = -1;    // 未隐藏也未显示.
        }
    }

    IEnumerator _ShowPlayCtrlArea()
    {
        if (m_PlayerColorCtrl != null)
        {
            m_PlayerColorCtrl.SetAllAlpha(0);
        }
        if (m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(true);
            m_SceneCtrlCanvas.SetActive(true);
        }

        if (m_PlayerColorCtrl)
        {
            yield return m_PlayerColorCtrl.WaitForAlphaAnimationDone(0.0f, 1.0f, 0.1f);
        }

        m_showPlayCtrl = 1;     // 显示状态.
    }
    /// <summary>
    /// Activates the objects first so the fade-out can be seen, forces alpha to 1, animates to 0
    /// with time as the last argument, then deactivates them.
    /// </summary>
    IEnumerator _HidePlayCtrlArea(float time = 0.1f)
    {
        if (m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(true);
            m_SceneCtrlCanvas.SetActive(true);
        }
        if (m_PlayerColorCtrl)
        {
            m_PlayerColorCtrl.SetAllAlpha(1);
            yield return m_PlayerColorCtrl.WaitForAlphaAnimationDone(1.0f, 0.0f, time);
        }

        m_showPlayCtrl = 0;         // 隐藏状态.

        // 注意: Hide的时候，非激活控制区域！
        // 因为之前我们为了实现动画,所以保留激活状态，只是隐藏了视频 && 控制界面！但是下面的区域是对性能有消耗的,需要关闭掉!
        // 要实现完全的关闭，那么需要给出接口来控制，开始的时候（Start）也是激活状态的，激活后隐藏，然后根据准星射线使之完整功能运作！
        if (m_playCtrlArea && m_SceneCtrlCanvas)
        {
            m_playCtrlArea.SetActive(false);
            m_SceneCtrlCanvas.SetActive(false);
        }
    }

    IEnumerator _HideVideoNameArea(float time = 0.1f)
    {
        yield return new WaitForSeconds(time);
        if (m_videoName)
        {
            m_videoName.SetActive(false);
        }
    }
}
