using UnityEngine;

/// <summary>
/// Pivot points of a RectTransform.
/// </summary>
public enum PivotPresets
{
    MiddleCenter,
}

/// <summary>
/// Sets a RectTransform's pivot or anchors from a preset (the centre is the one AutoSizeUIBar uses).
/// </summary>
public static class RectTransformExtensions
{
    public static void SetPivot(this RectTransform source, PivotPresets preset)
    {
        switch (preset)
        {
            case PivotPresets.MiddleCenter:
                source.pivot = new Vector2(0.5f, 0.5f);
                break;
        }
    }

    public static void SetAnchor(this RectTransform source, AnchorPresets preset)
    {
        switch (preset)
        {
            case AnchorPresets.MiddleCenter:
                source.anchorMin = new Vector2(0.5f, 0.5f);
                source.anchorMax = new Vector2(0.5f, 0.5f);
                break;
        }
    }
}
