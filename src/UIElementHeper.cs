/*
 * Converts canvas-space lengths and sizes to world space by multiplying every component by one
 * shared factor; for example, a 400 by 200 size becomes 2 by 1.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIElementHeper
{
    static float sMeterSizeDivCanvasWidth = 0.005f;//画布空间长度到世界空间长度的转换系数
    public static float GetCanvasLengthInWorldSpace(float canvasLength)
    {
        float result = canvasLength;
        result *= sMeterSizeDivCanvasWidth;

        return result;
    }
    public static Vector2 GetCanvasSizeInWorldSpace(Vector2 canvasSize)
    {
        Vector2 result = canvasSize;
        // Vector2 is a struct, so Scale alters only this copy, never the caller's value.
        result.Scale(new Vector2(sMeterSizeDivCanvasWidth, sMeterSizeDivCanvasWidth));

        return result;
    }

    public static Vector3 GetCanvasSizeInWorldSpace(Vector3 canvasSize)
    {
        Vector3 result = canvasSize;
        result.Scale(new Vector3(sMeterSizeDivCanvasWidth, sMeterSizeDivCanvasWidth, sMeterSizeDivCanvasWidth));

        return result;
    }
}
