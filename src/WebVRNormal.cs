/*
 * Sizes and places this object so it covers the combined view of the two PseudoEye cameras, then
 * sets the web display area to a fixed 1920x1080. Init reads each eye's projection matrix to get
 * its near-plane window, merges the two windows, scales the result out to this object's depth and
 * centres it. It runs again on Start, on every enable and on resume from pause. While the object
 * is enabled, the round ground plane is pushed 1100 units further along z and the reset-area
 * canvas is disabled; OnDisable puts the saved plane position back and enables the canvas again.
 */
using UnityEngine;
/*
 * 竖屏下球形位置的脚本
 * */
public class WebVRNormal : MonoBehaviour {

    /// <summary>
    /// Fixed size that AdjustWebSize passes to the plugin; x is the width and y is the height.
    /// </summary>
    Vector2 mMaxWebSize = new Vector2(1920,1080);
	Vector3 mOldPlanePos;
	public GameObject mRoundPlaneGround;
    private void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        SetResetAreaCanvasDisabled(true);
		if (null != mRoundPlaneGround) {
			// Saved before the move so OnDisable can return the plane to exactly this position.
			mOldPlanePos = mRoundPlaneGround.transform.position;
			mRoundPlaneGround.transform.position = new Vector3 (mOldPlanePos.x,mOldPlanePos.y,mOldPlanePos.z+1100);//1000 too close
		}
        Init();
    }
    private void OnDisable()
    {
		if (null != mRoundPlaneGround) {
			mRoundPlaneGround.transform.position = mOldPlanePos;
		}
        SetResetAreaCanvasDisabled(false);
    }
    void OnApplicationPause(bool pause)
    {
        if (pause==false)
        {
            Init();
        }
    }

    private bool Init()
    {
        bool ret = false;
        PseudoEye[] all = FindObjectsOfType<PseudoEye>();
        // Both eyes are needed; with fewer than two PseudoEye objects nothing is changed and false
        // is returned.
        if (all.Length < 2)  {  return false; }

        Vector4 edgeLeft, edgeRight;
        Vector2 nearFar_left, nearFar_right;
        edgeLeft = new Vector4();
        edgeRight = new Vector4();
        nearFar_left = new Vector2();
        nearFar_right = new Vector2();

        foreach (PseudoEye pe in all)
        {
            if (pe.eye == PseudoEye.Eye.Left)
            {
                Matrix4x4 proj = pe.cam.projectionMatrix;
                float near = pe.cam.nearClipPlane;
                float far = pe.cam.farClipPlane;
                nearFar_left.x = near;
                nearFar_left.y = far;
                
                // For a perspective projection m00 = 2n/(r-l) and m02 = (r+l)/(r-l), so rRatio is
                // the near-plane width r-l and rDelta is r+l; in the same way tRatio is t-b and
                // tDelta is t+b.
                float rRatio = 2 * near / proj.m00;
                float rDelta = proj.m02 * rRatio;
                float tRatio = 2 * near / proj.m11;
                float tDelta = proj.m12 * tRatio;

                // The components are left, top, right and bottom of the near-plane window, then
                // shifted by the eye's local x and y offset.
                edgeLeft = new Vector4((rDelta - rRatio) / 2,
                                        (tRatio + tDelta)/ 2,
                                        (rDelta + rRatio) / 2,
                                        (tDelta - tRatio) / 2);
                edgeLeft.x += pe.gameObject.transform.localPosition.x;
                edgeLeft.y += pe.gameObject.transform.localPosition.y;
                edgeLeft.z += pe.gameObject.transform.localPosition.x;
                edgeLeft.w += pe.gameObject.transform.localPosition.y;
            }
            else if (pe.eye == PseudoEye.Eye.Right)
            {
                Matrix4x4 proj = pe.cam.projectionMatrix;
                float near = pe.cam.nearClipPlane;
                float far = pe.cam.farClipPlane;
                nearFar_right.x = near;
                nearFar_right.y = far;

                float rRatio = 2 * near / proj.m00;
                float rDelta = proj.m02 * rRatio;
                float tRatio = 2 * near / proj.m11;
                float tDelta = proj.m12 * tRatio;

                edgeRight = new Vector4((rDelta - rRatio) / 2,
                                        (tRatio + tDelta) / 2,
                                        (rDelta + rRatio) / 2,
                                        (tDelta - tRatio) / 2);
                edgeRight.x += pe.gameObject.transform.localPosition.x;
                edgeRight.y += pe.gameObject.transform.localPosition.y;
                edgeRight.z += pe.gameObject.transform.localPosition.x;
                edgeRight.w += pe.gameObject.transform.localPosition.y;
            }

        }
        Vector2 fov = new Vector2();
        // Union of both windows. Example: near 0.3, each eye 0.6 wide, eyes at x = -0.03 and 0.03
        // give edges -0.33..0.27 and -0.27..0.33, so fov.x = 0.66.
        fov.x = Mathf.Max(edgeLeft.z, edgeRight.z) - Mathf.Min(edgeLeft.x, edgeRight.x);
        fov.y = Mathf.Max(edgeLeft.y, edgeRight.y) - Mathf.Min(edgeLeft.w, edgeRight.w);
        // Guards the division below; if neither eye was matched, both near values stay zero.
        if (nearFar_left.x + nearFar_right.x == 0) { return false; }
        float meanNear = (nearFar_left.x + nearFar_right.x) / 2;
        // Similar triangles: a window measured at the near plane grows by z/near at this object's
        // depth. With z = 3 and near 0.3, depthScale is 10 and the example width becomes 6.6.
        float depthScale = transform.localPosition.z / meanNear;
        Vector2 center = new Vector2();
        // Midpoint of the two windows averaged over both eyes; the y value is raised by 1.5 when
        // it is applied.
        center.x = (edgeLeft.x + edgeLeft.z + edgeRight.x + edgeRight.z) / 4;
        center.y = (edgeLeft.y + edgeLeft.w + edgeRight.y + edgeRight.w) / 4;

        Vector3 newLocalPos = transform.localPosition;
        newLocalPos.x = fov.x * depthScale;
        newLocalPos.y = fov.y * depthScale;
        transform.localScale = new Vector3(fov.x * depthScale, fov.y * depthScale, 1.0f);
        transform.localPosition = new Vector3(center.x, center.y+1.5f, transform.localPosition.z);
        ret = true;
        // Init's result is whatever AdjustWebSize returns, so it is false when no XBaseViewPlugin
        // exists even though the transform has already been updated.
        ret = AdjustWebSize();
        return ret;
    }

    private bool AdjustWebSize()
    {
        bool ret = false;
        XBaseViewPlugin xbase = FindObjectOfType(typeof(XBaseViewPlugin)) as XBaseViewPlugin;
        if (xbase == null) { return false; }
        Vector3 scale = transform.localScale;
        int width = (int)mMaxWebSize.x;
        int height = (int)mMaxWebSize.y;
   
        xbase.SetDisplayAreaSize(width, height);
        ret = true;
        return ret;
    }
    /// <summary>
    /// vr头部位置偏移有时候会把重置区域展示出来
    /// </summary>
    /// <param name="disabled"></param>
    void SetResetAreaCanvasDisabled(bool disabled)
    {
        // Sends the flag through the VRPresenter singleton as an
        // EResetAction.SetAreaCanvasDisabled request; OnEnable passes true and OnDisable passes
        // false.
        Request<EResetAction , bool> request = new Request<EResetAction, bool>(EResetAction.SetAreaCanvasDisabled, disabled);
        VRPresenter.Instance.Request(request);
    }
}
