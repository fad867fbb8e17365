using UnityEngine;

/// <summary>
/// Sets on this object's material how the picture is shown for a video mode: which part of the
/// picture each eye sees, and whether it lies on a flat screen or around the viewer.
/// Mode names: NORMAL_* is a flat screen, FULL_* a 360° sphere, *_HALF* a 180° half sphere;
/// *_LR puts the left eye's image in the left half, *_TB the left eye's image in the top half,
/// anything else shows the whole picture to both eyes.
/// Material properties: "_LeftEye_ST" and "_RightEye_ST" hold each eye's part of the picture as
/// (scale x, scale y, offset x, offset y) in texture coordinates; "_Panorama" holds the degrees the
/// picture spans around the viewer (0 for a flat screen, 180, 360).
/// </summary>
public class ChangeShader : MonoBehaviour
{
    /// <summary>
    /// width and height are the picture's size. The parts are fractions of the picture, so the
    /// size is not needed here; the screen's shape is its owner's (Player.VideoManagerZoom).
    /// </summary>
    public void Change(string mode, int width, int height)
    {
        MeshRenderer rend = GetComponent<MeshRenderer>();
        if (rend == null)
        {
            return;
        }
        Material mat = rend.material;

        Vector4 leftEye = new Vector4(1f, 1f, 0f, 0f);
        Vector4 rightEye = new Vector4(1f, 1f, 0f, 0f);
        if (mode.EndsWith("_LR"))
        {
            leftEye = new Vector4(0.5f, 1f, 0f, 0f);
            rightEye = new Vector4(0.5f, 1f, 0.5f, 0f);
        }
        else if (mode.EndsWith("_TB"))
        {
            // Texture v grows upwards, so the top half starts at 0.5.
            leftEye = new Vector4(1f, 0.5f, 0f, 0.5f);
            rightEye = new Vector4(1f, 0.5f, 0f, 0f);
        }

        float panorama = 0f;
        if (mode.StartsWith("FULL"))
        {
            panorama = 360f;
        }
        else if (mode.Contains("HALF"))
        {
            panorama = 180f;
        }

        mat.SetVector("_LeftEye_ST", leftEye);
        mat.SetVector("_RightEye_ST", rightEye);
        mat.SetFloat("_Panorama", panorama);
    }
}
