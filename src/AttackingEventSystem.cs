/*
 * Calls every listener stored on a game entity once its Attacking component is added, passing the
 * skill, begin timestamp and phrase; Filter rechecks collected entities before Execute runs the
 * callbacks.
 */
using System.Collections.Generic;
using Entitas;

public sealed class AttackingEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IAttackingListener> _listenerBuffer;

    public AttackingEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IAttackingListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Attacking.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Collected entities are rechecked here, since either component may have been removed
        // after collection.
        return entity.hasAttacking && entity.hasAttackingListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.attacking;
            // Listeners are copied into one reused buffer, so a callback that edits the entity's
            // list cannot break this loop.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.attackingListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnAttacking(e, component.Skill, component.AttackBeginTimestamp, component.AttackPhrase);
            }
        }
    }
}
