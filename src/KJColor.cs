/*
 * Converts between Color32 and six-digit RRGGBB hex strings, without alpha.
 */
using UnityEngine;
using System.Globalization;

public class KJColor {
    public static string ColorToHex(Color32 color)
    {
        // Example: (255, 128, 0) becomes FF8000.
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static Color HexToColor(string hex)
    {
        // Needs at least six hex digits with no leading #; the result is fully opaque.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

        Color32 color = new Color32(r, g, b, 255);
        return color;
    }
}
