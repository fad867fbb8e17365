using UnityEngine;

/// <summary>
/// Pivot points of a RectTransform.
/// </summary>
public enum PivotPresets
{
    MiddleCenter,
}

/// <summary>
/// Sets a RectTransform's pivot or anchors from a preset.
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

    /// <summary>
    /// Sets anchorMin and anchorMax for the preset and puts the pivot offsetX, offsetY away from
    /// the anchors. A stretch preset spans the parent along its stretched axis.
    /// </summary>
    public static void SetAnchor(this RectTransform source, AnchorPresets preset, int offsetX = 0, int offsetY = 0)
    {
        Vector2 min;
        Vector2 max;
        switch (preset)
        {
            case AnchorPresets.TopLeft:
                min = max = new Vector2(0f, 1f);
                break;
            case AnchorPresets.TopCenter:
                min = max = new Vector2(0.5f, 1f);
                break;
            case AnchorPresets.TopRight:
                min = max = new Vector2(1f, 1f);
                break;
            case AnchorPresets.MiddleLeft:
                min = max = new Vector2(0f, 0.5f);
                break;
            case AnchorPresets.MiddleCenter:
                min = max = new Vector2(0.5f, 0.5f);
                break;
            case AnchorPresets.MiddleRight:
                min = max = new Vector2(1f, 0.5f);
                break;
            case AnchorPresets.BottomLeft:
                min = max = new Vector2(0f, 0f);
                break;
            case AnchorPresets.BottonCenter:
                min = max = new Vector2(0.5f, 0f);
                break;
            case AnchorPresets.BottomRight:
                min = max = new Vector2(1f, 0f);
                break;
            case AnchorPresets.BottomStretch:
            case AnchorPresets.HorStretchBottom:
                min = new Vector2(0f, 0f);
                max = new Vector2(1f, 0f);
                break;
            case AnchorPresets.HorStretchMiddle:
                min = new Vector2(0f, 0.5f);
                max = new Vector2(1f, 0.5f);
                break;
            case AnchorPresets.HorStretchTop:
                min = new Vector2(0f, 1f);
                max = new Vector2(1f, 1f);
                break;
            case AnchorPresets.VertStretchLeft:
                min = new Vector2(0f, 0f);
                max = new Vector2(0f, 1f);
                break;
            case AnchorPresets.VertStretchCenter:
                min = new Vector2(0.5f, 0f);
                max = new Vector2(0.5f, 1f);
                break;
            case AnchorPresets.VertStretchRight:
                min = new Vector2(1f, 0f);
                max = new Vector2(1f, 1f);
                break;
            default: // StretchAll
                min = new Vector2(0f, 0f);
                max = new Vector2(1f, 1f);
                break;
        }
        source.anchorMin = min;
        source.anchorMax = max;
        source.anchoredPosition = new Vector2(offsetX, offsetY);
    }
}
