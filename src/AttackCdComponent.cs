using Entitas;

/// <summary>
/// 冷却组件，沿用 attackCaster 的流程设计
/// </summary>
public class AttackCdComponent : IComponent {
    /// <summary>
    /// The cooldown ends at cdBeginTime plus cdDuration.
    /// </summary>
    public float cdBeginTime;
    public float cdDuration;
}
