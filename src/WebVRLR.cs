/*
 * Sizes and places the two objects named "WebVRLeft" and "WebVRRight" so each exactly fills its
 * eye camera's view at that object's depth. Init reads each eye's projection matrix to get the
 * view edges on the near plane. It then scales those edges by the object's depth over the near
 * distance. It runs on Start, on enable and on resume from pause, so the layout follows the
 * current camera settings.
 */
using UnityEngine;

public class WebVRLR : MonoBehaviour
{
    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            Init();
        }
    }

    /// <summary>
    /// Returns false when fewer than two eye renderers exist, and true otherwise, even if neither
    /// named object is found.
    /// </summary>
    bool Init()
    {
        bool ret = false;
        PseudoEye[] renderers = FindObjectsOfType<PseudoEye>();
        if (renderers.Length < 2)
        {
            return false;
        }

        Vector4 projLeft = new Vector4();
        Vector4 projRight = new Vector4();
        Vector2 nearFarLeft = new Vector2();
        Vector2 nearFarRight = new Vector2();

        foreach (PseudoEye rend in renderers)
        {
            if (rend.eye == PseudoEye.Eye.Left)
            {
                // Clearing the target texture makes the camera render to the screen.
                rend.cam.targetTexture = null;
                Matrix4x4 leftProj = rend.cam.projectionMatrix;
                nearFarLeft.x = rend.cam.nearClipPlane;
                nearFarLeft.y = rend.cam.farClipPlane;

                // Unity's projection has m00 = 2n/(r-l) and m02 = (r+l)/(r-l), so width is r-l and
                // m02*width is r+l. Example: n = 0.3, m00 = 1, m02 = 0 gives width 0.6, left -0.3,
                // right 0.3.
                float width = 2.0f * rend.cam.nearClipPlane / leftProj.m00;
                float rightPlusLeft = leftProj.m02 * width;
                float height = 2.0f * rend.cam.nearClipPlane / leftProj.m11;
                float topPlusBottom = leftProj.m12 * height;
                // Packed as (left, top, right, bottom) on the near plane.
                projLeft = new Vector4((rightPlusLeft - width) / 2, (topPlusBottom + height) / 2, (rightPlusLeft + width) / 2, (topPlusBottom - height) / 2);
            }
            else if (rend.eye == PseudoEye.Eye.Right)
            {
                rend.cam.targetTexture = null;
                Matrix4x4 rightProj = rend.cam.projectionMatrix;
                nearFarRight.x = rend.cam.nearClipPlane;
                nearFarRight.y = rend.cam.farClipPlane;

                float width = 2.0f * rend.cam.nearClipPlane / rightProj.m00;
                float rightPlusLeft = rightProj.m02 * width;
                float height = 2.0f * rend.cam.nearClipPlane / rightProj.m11;
                float topPlusBottom = rightProj.m12 * height;
                projRight = new Vector4((rightPlusLeft - width) / 2, (topPlusBottom + height) / 2, (rightPlusLeft + width) / 2, (topPlusBottom - height) / 2);
            }
        }

        GameObject lGameObject = GameObject.Find("WebVRLeft");
        GameObject rGameObject = GameObject.Find("WebVRRight");

        // Both eyes' near distances are averaged to get one factor for scaling near-plane edges to
        // each object's depth.
        float meanNear = (nearFarLeft.x + nearFarRight.x) / 2;

        if (lGameObject != null)
        {
            // Similar triangles: edges at depth z are the near-plane edges times z/near. Example:
            // z = 3 and near 0.3 give 10, so -0.3..0.3 becomes -3..3.
            float z = lGameObject.transform.localPosition.z / meanNear;

            Vector4 leftScale = projLeft * z;

            Vector3 pos = lGameObject.transform.localPosition;
            pos.x = (leftScale.x + leftScale.z) / 2;
            pos.y = (leftScale.y + leftScale.w) / 2;
            // Abs keeps the scale positive, because the stored top and bottom order gives a
            // negative height difference.
            lGameObject.transform.localScale = new Vector3(Mathf.Abs(leftScale.z - leftScale.x), Mathf.Abs(leftScale.w - leftScale.y), 1);
            lGameObject.transform.localPosition = pos;
        }
        if (rGameObject != null)
        {
            // Same scaling as the left object, using the right eye's edges.
            float z = rGameObject.transform.localPosition.z / meanNear;

            Vector4 rightScale = projRight * z;

            Vector3 pos = rGameObject.transform.localPosition;
            pos.x = (rightScale.x + rightScale.z) / 2;
            pos.y = (rightScale.y + rightScale.w) / 2;
            rGameObject.transform.localScale = new Vector3(Mathf.Abs(rightScale.z - rightScale.x), Mathf.Abs(rightScale.w - rightScale.y), 1);
            rGameObject.transform.localPosition = pos;
        }

        ret = true;

        return ret;
    }
}
