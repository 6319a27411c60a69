/*
 * Logs the available quality level names and the current level, then switches to the last level in
 * the names list.
 */
using UnityEngine;

public class QualityUtil
{
    public static void SetUpFullQuality()
    {
        string[] names = QualitySettings.names;
        Debug.Log("QualityUtil/HasQuality" + string.Join(",", names));

        int qualityLevel = QualitySettings.GetQualityLevel();
        Debug.Log("QualityUtil/当前品质" + qualityLevel);

        // Levels are indices into names, so the last index is the highest.
        int max = names.Length - 1;

        // 品质越高，数值越大，品质越低，数值约小
        QualitySettings.SetQualityLevel(max);
        Debug.Log("QualityUtil/设置品质" + max);
    }
}
