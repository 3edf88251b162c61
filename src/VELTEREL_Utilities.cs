using System.Globalization;
using UnityEngine;

public static class VELTEREL_Utilities {

    /// <summary>
    /// "RRGGBBAA" or "RRGGBB" (opaque).
    /// </summary>
    public static Color hexToColor(string hex)
    {
        float r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
        float g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
        float b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
        float a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// y at x on the line through (x1, y1) and (x2, y2).
    /// </summary>
    public static float GetLinearlyInterpolatedYForX(float x, float x1, float x2, float y1, float y2)
    {
        return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
    }

    /// <summary>
    /// The nearest Canvas on the object or up its parents; null when there is none.
    /// </summary>
    public static Canvas GetParentCanvas(GameObject obj)
    {
        for (Transform t = obj.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null)
            {
                return canvas;
            }
        }
        return null;
    }

    /// <summary>
    /// Screen point of the object: a plain projection that takes its position's x and y; the
    /// canvas's camera is not applied.
    /// </summary>
    public static Vector2 GetScreenPosForObject(GameObject obj, Canvas canvas)
    {
        Vector3 pos = obj.transform.position;
        return new Vector2(pos.x, pos.y);
    }
}
