/*
 * Converts a color to an uppercase "#RRGGBB" string, ignoring alpha.
 */
using System;
using UnityEngine;

public static class StringUtil
{
    // 得到color值的16进制字符串
    public static string ToHexColor(Color color)
    {
        string rhex = Convert.ToString((byte)(color.r * 255), 16);
        // Single-digit hex values are padded, so a channel of 10 becomes "0a" before uppercasing.
        if (rhex.Length == 1)
            rhex = "0" + rhex;
        string ghex = Convert.ToString((byte)(color.g * 255), 16);
        if (ghex.Length == 1)
            ghex = "0" + ghex;
        string bhex = Convert.ToString((byte)(color.b * 255), 16);
        if (bhex.Length == 1)
            bhex = "0" + bhex;

        return ("#" + rhex + ghex + bhex).ToUpper();
    }

}
