/*
 * Counter kept apart from LockedCount, which counts damaging locks.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 记录被锁定次数，只是用于治疗目标捡最少人的优先级
/// </summary>
public class LockedCountToHealComponent : IComponent {
    public int value;
}
