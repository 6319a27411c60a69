/*
 * Holds a unit's attack numbers. SpawnHero, SpawnTroop and TroopChangeMaster fill them from config
 * and start BuffedHitDamage at 0.
 */
using Entitas;

/// <summary>
/// 目的、近战和远程攻击的本质区别
/// 近战和远程攻击只是数值的配表，和对锁定目标的距离判断
/// 如果目标落在远程射击范围内，使用远程攻击。否则使用近战攻击。（主将不带射击配置）
/// </summary>
public class AttackCasterComponent : IComponent {
    public float HitDamage;
    public float Range;
    public float AttackDuration; // 攻击时长，如2s
    public float AttackCastDuration; // 动画帧
    public float AttackCd;
    public float BuffedHitDamage;
}
