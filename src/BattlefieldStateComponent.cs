/*
 * Holds the one game-wide battlefield phase, because the component is Unique: drama, prepare,
 * deploy or battle.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// 并不是所有情况都是可以放置英雄，让这个是否可放置有个统一的口径
/// </summary>
[Game, Unique] public class BattlefieldStateComponent : IComponent {
    public States value;

    public enum States {
        Drama,
        Prepare,
        Deploy,
        Battle
    }
}
