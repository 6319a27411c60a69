/*
 * Holds the id of the targeted hero and the time the lock was taken.
 */
using Bomb.Scripts.configs;
using Entitas;

/// <summary>
/// 战士锁定主将
/// </summary>
public class LockedMasterTargetComponent : IComponent {
    public uint TargetId;
    public float LockedTimestamp;
}
