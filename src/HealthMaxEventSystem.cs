/*
 * Calls every listener stored on a game entity once its HealthMax component is added, passing both
 * the base value and the buffed value; Filter rechecks collected entities before Execute notifies
 * them.
 */
using System.Collections.Generic;
using Entitas;

public sealed class HealthMaxEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IHealthMaxListener> _listenerBuffer;

    public HealthMaxEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IHealthMaxListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.HealthMax.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Skips entities that lost HealthMax or carry no listener list since collection.
        return entity.hasHealthMax && entity.hasHealthMaxListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.healthMax;
            // The reused buffer copy keeps this loop valid if a listener changes the entity's
            // list.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.healthMaxListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnHealthMax(e, component.value, component.buffedValue);
            }
        }
    }
}
