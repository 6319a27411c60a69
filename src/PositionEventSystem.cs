/*
 * Collects game entities whose Position component was added or replaced and passes the current
 * value to each of their listeners through OnPosition. Entities that lost the position or the
 * listener component before execution are skipped.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Sends each new position to the entity's position listeners.
/// </summary>
public sealed class PositionEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IPositionListener> _listenerBuffer;

    public PositionEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IPositionListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Position.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasPosition && entity.hasPositionListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.position;
            // Listeners are called from this cleared, reused copy, so one that changes the
            // listener list during OnPosition leaves this loop unaffected.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.positionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnPosition(e, component.value);
            }
        }
    }
}
