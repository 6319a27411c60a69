/*
 * Calls every listener stored on a game entity once its Hero component is added, passing fight
 * power, army radius, army center, troop count and courage; Filter rechecks collected entities
 * first.
 */
using System.Collections.Generic;
using Entitas;

public sealed class HeroEventSystem : ReactiveSystem<GameEntity> {

    readonly List<IHeroListener> _listenerBuffer;

    public HeroEventSystem(Contexts contexts) : base(contexts.game) {
        _listenerBuffer = new List<IHeroListener>();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.Hero.Added());
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasHero && entity.hasHeroListener;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (var e in entities) {
            // Read once, so every listener receives fields from the same component instance.
            var component = e.hero;
            // Copying into the reused buffer lets a listener change the entity's list without
            // breaking this loop.
            _listenerBuffer.Clear();
            _listenerBuffer.AddRange(e.heroListener.value);
            foreach (var listener in _listenerBuffer) {
                listener.OnHero(e, component.FightPower, component.ArmyRadius, component.ArmyCenterPos, component.numTroops, component.Courage);
            }
        }
    }
}
