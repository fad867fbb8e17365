using UnityEngine;

public class BrightnessParam
{
    /// <summary>
    /// Static switch shared by all scenes. It stays false until something sets it.
    /// </summary>
    public static bool bEnableSphere = false; //dome on Off
}
