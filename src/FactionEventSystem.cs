/*
 * Calls every listener stored on a game entity once its Faction component is added, passing the
 * faction value; Filter rechecks collected entities before Execute notifies them.
 */
using System.Collections.Generic;
using Entitas;

public sealed class FactionEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IFactionListener> _listenerBuffer;

    public FactionEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IFactionListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Faction.Added());
    }

    protected override bool Filter(GameEntity entity) {
        // Skips entities that lost Faction or have no listener list since collection.
        return entity.hasFaction && entity.hasFactionListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            var component = e.faction;
            _listenerBuffer.Clear();
            // Buffer copy keeps iteration valid if a listener alters the entity's list.
            _listenerBuffer.AddRange(e.factionListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnFaction(e, component.value);
            }
        }
    }
}
