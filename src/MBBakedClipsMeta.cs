/*
 * Serializable clip entry whose range and duration PlayAnim copies into shader properties.
 */
using UnityEngine;

[System.Serializable]
public class MBBakedClipsMeta
{
    public string name;
    public float beginV;
    public float endV;
    public float clipDuration;
}
