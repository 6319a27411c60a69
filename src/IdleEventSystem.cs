/*
 * Calls every listener stored on a game entity once it gains the Idle flag; Filter rechecks
 * collected entities, and OnIdle receives only the entity because a flag carries no data.
 */
using System.Collections.Generic;
using Entitas;

public sealed class IdleEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IIdleListener> _listenerBuffer;

    public IdleEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IIdleListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Idle.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.isIdle && entity.hasIdleListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            // The reused buffer copy lets a listener remove itself without breaking enumeration.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.idleListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnIdle(e);
            }
        }
    }
}
