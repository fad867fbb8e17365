using UnityEngine;

/// <summary>
/// One eye's camera of the stereo view: which eye it is, and its Camera (on the same object).
/// </summary>
public class PseudoEye : MonoBehaviour
{
    public enum Eye
    {
        Left,
        Right,
    }

    public Eye eye;

    public Camera cam
    {
        get { return GetComponent<Camera>(); }
    }
}
