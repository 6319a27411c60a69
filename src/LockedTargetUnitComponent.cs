/*
 * Holds a target id and lock time; TroopDie reads TargetId to release the target's lock count.
 */
using Bomb.Scripts.configs;
using Entitas;
using UnityEngine;

/// <summary>
/// 将攻击目标通过自己的id传递
/// </summary>
public class LockedTargetUnitComponent : IComponent {
    public uint TargetId;
    public float LockedTimestamp;

}
