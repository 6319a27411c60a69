/*
 * Defines one research upgrade as a ScriptableObject created from the Config/Upgrade menu. It
 * holds display text and icon, the currency flag, and coefficients of the linear y=ax+b formulas
 * for the unlock stage and the prerequisite research level. It has no logic of its own.
 */
using Bomb.Scripts.configs;
using UnityEngine;

[CreateAssetMenu(fileName = "Upgrade", menuName = "Config/Upgrade", order = 0)]
public class UpgradeConfig : ScriptableObject
{
    [Tooltip("图标")]
    public Sprite icon;

    [Tooltip("名称")]
    public string name;

    [Tooltip("副标题名称")]
    public string subName;

    [Tooltip("一段话介绍")]
    public string desc;

    [Tooltip("各等级效果")]
    public string effectDesc;

    [Tooltip("0级效果介绍")]
    public string effectNoneDesc;
    
    [Tooltip("1级(刚解锁)效果介绍")]
    public string effect1Desc;

    [Tooltip("购买货币是否是钻石（否则就是金币）")]
    public bool isGemPrice;
    
	
	[Tooltip("第n关可解锁y=ax+b")]
    public int availableLevelA;
    
	[Tooltip("第n关可解锁y=ax+b")]
    public int availableLevelB;
	
	[Tooltip("[可选]a前置研究等级y=ax+b")]
    public int requireUpgradeLevelA;
	
    [Tooltip("[可选]b前置研究等级y=ax+b")]
    public int requireUpgradeLevelB;
}
