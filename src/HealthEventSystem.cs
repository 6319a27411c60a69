/*
 * Calls every listener stored on a game entity once its Health component is added, passing the
 * health value; Filter rechecks collected entities before Execute notifies them.
 */
using System.Collections.Generic;
using Entitas;

public sealed class HealthEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IHealthListener> _listenerBuffer;

    public HealthEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IHealthListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Health.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Skips entities that lost Health or carry no listener list since collection.
        return entity.hasHealth && entity.hasHealthListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.health;
            // Copying into the reused buffer lets callbacks change the entity's list safely
            // mid-loop.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.healthListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnHealth(e, component.value);
            }
        }
    }
}
