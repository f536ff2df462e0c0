/*
 * Wraps Unity's hue, saturation and value components in a mutable object and converts between it
 * and Color through Unity's own RGBToHSV and HSVToRGB helpers.
 */
using UnityEngine;

public class ColorHsv
{

    public ColorHsv()
    {

    }

    public ColorHsv(float h, float s, float v)
    {
        H = h;
        S = s;
        V = v;
    }

    public float H { get; set; }

    public float S { get; set; }

    public float V { get; set; }

    public static ColorHsv RGBToHSV(Color color)
    {
        float h, s, v;
        Color.RGBToHSV(color, out h, out s, out v);

        return new ColorHsv(h, s, v);
    }
    public static Color HSVToRGB(ColorHsv hsv)
    {
        return Color.HSVToRGB(hsv.H, hsv.S, hsv.V);
    }
}
