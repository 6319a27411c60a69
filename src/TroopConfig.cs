/*
 * Defines one troop type as a ScriptableObject created from the Config/Troop menu. It holds the
 * prefab, movement and attack timing, range, splash count, spawn weight and price, deployment grid
 * size, an optional projectile, an icon, hurt and death effect prefabs, and skills. It carries
 * data only, which other code reads.
 */
using System.Collections.Generic;
using Bomb.Scripts.configs;
using UnityEngine;
using DefaultNamespace.configs;

[CreateAssetMenu(fileName = "Troop", menuName = "Config/Troop", order = 0)]
public class TroopConfig : ScriptableObject
{
    public GameObject assetPrefab;
    public float walkSpeed;
    [Tooltip("视野半径-暂未实现")]
    public float visionRange;
    public string attackSfxName;
    [Tooltip("攻击前摇 （包含在攻击时长里）")]
    public float attackCastDuration;
    [Tooltip("攻击动作时长")]
    public float attackDuration;
    [Tooltip("攻击冷却时长，一次成功的攻击后，%f秒内不能发动攻击；同时也是基础公共cd")]
    public float attackCd;
    [Tooltip("射程半径")]
    public float attackRange;
    [Tooltip("发招溅射数量，发动攻击时对相邻范围内主目标之外的额外几个单位造成同等伤害")]
    public int extraAttackNum;
    [Tooltip("造成伤害 （不再使用，以csv表里的为准）")]
    public float hitDamage;
    [Tooltip("自身血量 （不再使用，以csv表里的为准）")]
    public float health;
    [Tooltip("自动生成时候的权重")]
    public int AutoSpawnPower = 1;
    [Tooltip("兵牌部署出来的矩阵 列数。部队左右手边共有几人。仅用于玩家部署")]
    [Range(1, 3)]
    public int DeployCols = 1;
    [Tooltip("兵牌部署出来的矩阵 行数。 部队身前后共有几人")]
    [Range(1, 3)]
    public int DeployRows = 1;

    /// <summary>
    /// HideInInspector keeps this field serialized but out of the Inspector, so it can't be edited
    /// on the asset by hand.
    /// </summary>
    [HideInInspector]
    public int troopIndex;
    [Tooltip("招募此兵的价格")]
    public int SpawnPrice = 100;

    public bool useProjectile;
    public ProjectileConfig projectile;

    [Tooltip("图标")]
    public Sprite icon;

    [Tooltip("受伤效果")]
    public List<GameObject> HurtEffectPrefabs;

    [Tooltip("死亡效果")]
    public List<GameObject> DiedEffectPrefabs;

    [Tooltip("技能 在达到品质后才可用")]
    public List<SkillConfig> Skills;
}
