using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// 死亡状态
/// </summary>
public class DeadTroopComponent : IComponent {
    // 死亡呢？找新的主人，没有好代码就会随机找一个新的主人
    /// <summary>
    /// OldMasterId is indexed, so dead troops can be looked up by former master.
    /// </summary>
    [EntityIndex]
    public uint OldMasterId;

    public TroopConfig TroopConfig;
    public Vector3 RespawnPosition;
}
