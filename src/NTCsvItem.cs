using System;

/// <summary>
/// Record parsed from a configuration table row.
/// </summary>
[Serializable]
public class NTCsvItem
{
    public int itemId; //道具ID
    public string iconPack; // 图标资源包
    public string iconName; //图标资源名字
    public string itemName; //道具名字
}
