/*
 * Collects game entities whose Moving flag was just added and calls OnMoving on each of their
 * listeners. Filter then drops any entity that lost the flag or its listener component before
 * execution.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Notifies the entity's moving listeners each time it starts moving.
/// </summary>
public sealed class MovingEventSystem : ReactiveSystem<GameEntity> {

    /// <summary>
    /// Reused for every entity and cleared first. Listeners are called from this copy, so a
    /// listener that adds or removes listeners during OnMoving does not alter the list being
    /// walked.
    /// </summary>
    readonly List<IMovingListener> _listenerBuffer;

    public MovingEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IMovingListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Moving.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.isMoving && entity.hasMovingListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.movingListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnMoving(e);
            }
        }
    }
}
