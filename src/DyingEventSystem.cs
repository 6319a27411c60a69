/*
 * Calls every listener stored on a game entity once it gains the Dying flag; Filter rechecks
 * collected entities, and OnDying receives only the entity because a flag carries no data.
 */
using System.Collections.Generic;
using Entitas;

public sealed class DyingEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IDyingListener> _listenerBuffer;

    public DyingEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IDyingListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Dying.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.isDying && entity.hasDyingListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            // Copying into the reused buffer lets a listener remove itself mid-loop without
            // breaking enumeration.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.dyingListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnDying(e);
            }
        }
    }
}
