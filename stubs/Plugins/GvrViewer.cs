// Stands in for GvrViewer, the VR SDK's viewer: the VR mode switch and the headset profile it reads through VRConfigure.GetProfile.
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    /// <summary>
    /// The profile before the user configuration is applied, in VRConfigure.GetProfile's order:
    /// lens field of view outer, upper, inner, lower (degrees); screen width, height and border
    /// (metres); lens separation, vertical offset and screen distance (metres); alignment;
    /// distortion k1, k2.
    /// </summary>
    private static readonly float[] DEFAULT_PROFILE =
    {
        50f, 50f, 50f, 50f,
        0.110f, 0.062f, 0.003f,
        0.064f, 0.035f, 0.042f,
        1f,
        0.34f, 0.55f,
    };

    private static GvrViewer s_Instance;

    public bool VRModeEnabled = true;

    private float[] m_Profile = (float[])DEFAULT_PROFILE.Clone();

    /// <summary>
    /// Made on first use, on a GameObject "GvrViewer" kept across scenes.
    /// </summary>
    public static GvrViewer Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("GvrViewer");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<GvrViewer>();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// The headset profile in use: 13 values in VRConfigure.GetProfile's order.
    /// </summary>
    public float[] Profile
    {
        get { return m_Profile; }
    }

    /// <summary>
    /// Rebuilds the profile: the defaults, overwritten by what the user configuration holds.
    /// </summary>
    public void UpdateScreenData()
    {
        float[] profile = (float[])DEFAULT_PROFILE.Clone();
        VRConfigure.GetProfile(profile);
        m_Profile = profile;
    }
}
