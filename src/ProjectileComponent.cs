/*
 * Holds a projectile's flight data as filled by CastProjectile: start position and time, duration,
 * peak height, damage, blast radius and caster ids.
 */
using Entitas;
using UnityEngine;

public class ProjectileComponent : IComponent {
    public Vector3 fromPos;
    public float fromTimestamp;
    public float duration;
    public float maxY;

    public float damage; // 伤害比率
    public float explodeRadius; // 爆炸伤害半径，用于计算敌方伤害（面伤）

    public uint casterId; // 用来给主将和兵加分的，知道谁放的子弹
    public uint casterMasterId; // 召唤兵召唤出来的炸弹应该算主人的，而不算兵的
    public bool compactOnFloor = true; // 落地是否紧实。炸弹是有动画效果的，其他的没有
}
