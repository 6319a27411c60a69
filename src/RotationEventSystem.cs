/*
 * Calls every listener stored on a game entity once its Rotation component is added, passing the
 * rotation value; Filter rechecks collected entities before Execute notifies them.
 */
using System.Collections.Generic;
using Entitas;

public sealed class RotationEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IRotationListener> _listenerBuffer;

    public RotationEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IRotationListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Rotation.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Skips entities that lost Rotation or carry no listener list since collection.
        return entity.hasRotation && entity.hasRotationListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.rotation;
            // Copying into the reused buffer keeps iteration valid if a callback edits the
            // entity's list.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.rotationListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnRotation(e, component.value);
            }
        }
    }
}
