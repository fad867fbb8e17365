/*
 * Turns gaze on a sphere into pointer input for a web view plugin found in the scene. Start caches
 * the camera, the plugin, the web page size and the mesh center, and registers hover callbacks
 * that set the gaze flags. While the gaze stays on the sphere, the hit point's angles around the
 * center are mapped to page coordinates and sent as motion events. HandleClick reuses the last
 * mapped point, so a click lands where the most recent motion event went. OnDestroy unregisters
 * the same two callbacks.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class WebSphere : Teleport {
    private GameObject mCamera;
    private bool mInitialized;
    private Quaternion mLastRotation;
    private Vector2 mCurrPoint;
    private Vector3 mCenterPoint;
    private float mGoWidth;
    private float mGoHeight;
    private float mWebWidth;
    private float mWebHeight;
    private bool mCanGaze;
    private bool m_bExit;

    private XBaseViewPlugin mXBaseView;

    private void Start() {
        mCamera = VRPresenter.Instance.GetCurCamera();
        // Enter and exit are driven by the overrides below and the hover callbacks.
        autoEnterExit = false;
        mXBaseView = FindObjectOfType<XBaseViewPlugin>();

        Transform trans = GetComponent<Transform>();
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        // Without the plugin, no sizes are cached and the later handlers skip all plugin calls.
        if (!mXBaseView) {
            return;
        }

        mXBaseView.AddHoverStateObserver(this.HandleHoverEnterWebElement, this.HandleHoverExitWebElement);

        Mesh mesh = meshFilter.sharedMesh;
        mGoWidth = mesh.bounds.size.x * trans.localScale.x * Mathf.PI; // W = π * d
        mGoHeight = mesh.bounds.size.z * trans.localScale.z * Mathf.PI;

        mWebWidth = mXBaseView.GetDisplayWidth();
        mWebHeight = mXBaseView.GetDisplayHeight();

        // Mesh-local center; OnGazeStay moves it into world space before measuring angles.
        mCenterPoint = mesh.bounds.center;
    }

    private void Update() {
    }

    void OnDestroy() {
        if (mXBaseView) {
            mXBaseView.RemoveHoverStateObserver(this.HandleHoverEnterWebElement, this.HandleHoverExitWebElement);
        }
    }

    /// <summary>
    /// Set while the page reports a hovered element; OnGazeStay returns this flag.
    /// </summary>
    void HandleHoverEnterWebElement(object sender, WebModuleArgs args) {
        mCanGaze = true;
    }

    void HandleHoverExitWebElement(object sender, WebModuleArgs args) {
        mCanGaze = false;
        // Consumed by the next OnGazeStay, which returns false once and clears it.
        m_bExit = true;
    }

    public override void HandleClick() {
        if (!mXBaseView) {
            return;
        }

        mXBaseView.ClickEvent(mCurrPoint.x, mCurrPoint.y);
    }

    public override bool OnGazeEnter() {
        if (mXBaseView) {
            mXBaseView.SetGazeEnterExitWebPage(0, 0, true);
        }
        return false;
    }

    /// <summary>
    /// Recomputes only when the camera rotation differs from the rotation of the last update, so a
    /// still head sends no new motion events.
    /// </summary>
    public override bool OnGazeStay(Vector3 intersectionPosition) {
        if (mCamera) {
            Quaternion currentRotation = mCamera.transform.rotation;
            if (currentRotation != mLastRotation && mXBaseView) {
                Transform trans = GetComponent<Transform>();
                Mesh mesh = GetComponent<MeshFilter>().sharedMesh;

                Vector3 horizontalDir = intersectionPosition - trans.TransformPoint(mCenterPoint);
                // Projects onto the XZ plane so only the angle around the vertical axis remains.
                horizontalDir.y = 0;
                horizontalDir.Normalize();

                float angleH = Mathf.Acos(Vector3.Dot(horizontalDir, Vector3.left));
                // Acos gives 0..π; the sign of z extends it to 0..2π. Example: a hit at world -X
                // gives 0, at +Z gives π/2, at -Z gives 3π/2.
                angleH = horizontalDir.z >= 0 ? angleH : 2 * Mathf.PI - angleH;


                Vector3 verticalDir = intersectionPosition - trans.TransformPoint(mCenterPoint);
                // Projects onto the YZ plane; the angle from +Y is widened to 0..2π the same way.
                verticalDir.x = 0;
                verticalDir.Normalize();

                float angleV = Mathf.Acos(Vector3.Dot(verticalDir, Vector3.up));
                angleV = verticalDir.z >= 0 ? angleV : 2 * Mathf.PI - angleV;

                // A full turn maps to the full page size. Example: angleH = π/2 with a 1024-wide
                // page gives x = 256.
                mCurrPoint.x = mWebWidth * angleH / (2 * Mathf.PI);
                mCurrPoint.y = mWebHeight * angleV / (2 * Mathf.PI);

                mXBaseView.GenericMotionEvent(mCurrPoint.x, mCurrPoint.y);

                mLastRotation = currentRotation;
            }
        }

        if (m_bExit) {
            m_bExit = !m_bExit;
            return false;
        }
        return mCanGaze;
    }

    public override void OnGazeExit() {
        if (mXBaseView) {
            mXBaseView.SetGazeEnterExitWebPage(0, 0, false);
        }
    }
}
