using UnityEngine;

public static class ColorExtensions
{
    // NGUI's colour code for a label's text: white gives "[ffffff]".
    public static string Hex(this Color color)
    {
        return string.Format("[{0:x2}{1:x2}{2:x2}]", Mathf.RoundToInt(color.r * 255), Mathf.RoundToInt(color.g * 255), Mathf.RoundToInt(color.b * 255));
    }
}
