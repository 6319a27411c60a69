/// <summary>
/// Entitas context for the Game component set, with helpers that treat BattlefieldState as a unique
/// component held by at most one entity. The getters find that entity through a single-entity
/// group, which yields null when none exists, so battlefieldState and RemoveBattlefieldState need
/// one to be present. SetBattlefieldState throws if one already exists, while
/// ReplaceBattlefieldState updates it or creates it. The constructor sizes entities with
/// GameComponentsLookup.TotalComponents, starts creation indices at 0 and gives each entity a
/// SafeAERC reference counter.
/// </summary>
public sealed class GameContext : Entitas.Context<GameEntity>
{
    public GameEntity battlefieldStateEntity { get { return GetGroup(GameMatcher.BattlefieldState).GetSingleEntity(); } }
    public BattlefieldStateComponent battlefieldState { get { return battlefieldStateEntity.battlefieldState; } }
    public bool hasBattlefieldState { get { return battlefieldStateEntity != null; } }

    public GameEntity SetBattlefieldState(BattlefieldStateComponent.States newValue)
    {
        if (hasBattlefieldState) {
            throw new Entitas.EntitasException("Could not set BattlefieldState!\n" + this + " already has an entity with BattlefieldStateComponent!",
                "You should check if the context already has a battlefieldStateEntity before setting it or use context.ReplaceBattlefieldState().");
        }
        var entity = CreateEntity();
        entity.AddBattlefieldState(newValue);
        return entity;
    }

    public void ReplaceBattlefieldState(BattlefieldStateComponent.States newValue)
    {
        var entity = battlefieldStateEntity;
        if (entity == null) {
            entity = SetBattlefieldState(newValue);
        } else {
            entity.ReplaceBattlefieldState(newValue);
        }
    }

    public void RemoveBattlefieldState()
    {
        battlefieldStateEntity.Destroy();
    }

    public GameContext()
        : base(
            GameComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo("Game", GameComponentsLookup.componentNames, GameComponentsLookup.componentTypes),
            entity => new Entitas.SafeAERC(entity),
            () => new GameEntity())
    {
    }
}
