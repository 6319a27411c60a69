using Entitas;

/// <summary>
/// 记录被锁定次数，会造成伤害的
/// </summary>
public class LockedCountComponent : IComponent {
    /// <summary>
    /// Changed through UpdateLockCount. TroopDie releases the lock a dying unit held.
    /// </summary>
    public int value;
}
