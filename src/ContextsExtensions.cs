/*
 * Typed lookups into the game context's entity indexes. Each method fetches the index registered
 * under a Contexts name, casts it to that index's key type and queries it. Multi-value indexes
 * return a set of matching entities, and primary indexes return one entity.
 */
using Entitas;

public static class ContextsExtensions {

    public static System.Collections.Generic.HashSet<GameEntity> GetEntitiesWithDeadTroop(this GameContext context, uint OldMasterId) {
        // The cast must match the index's real key type, or it throws InvalidCastException.
        return ((EntityIndex<GameEntity, uint>)context.GetEntityIndex(Contexts.DeadTroop)).GetEntities(OldMasterId);
    }

    public static System.Collections.Generic.HashSet<GameEntity> GetEntitiesWithFaction(this GameContext context, int value) {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex(Contexts.Faction)).GetEntities(value);
    }

    public static GameEntity GetEntityWithId(this GameContext context, uint value) {
        // Id keys a primary index, so one id maps to at most one entity.
        return ((PrimaryEntityIndex<GameEntity, uint>)context.GetEntityIndex(Contexts.Id)).GetEntity(value);
    }

    public static System.Collections.Generic.HashSet<GameEntity> GetEntitiesWithMasterId(this GameContext context, uint value) {
        return ((EntityIndex<GameEntity, uint>)context.GetEntityIndex(Contexts.MasterId)).GetEntities(value);
    }

    public static GameEntity GetEntityWithTeamCenter(this GameContext context, int faction) {
        return ((PrimaryEntityIndex<GameEntity, int>)context.GetEntityIndex(Contexts.TeamCenter)).GetEntity(faction);
    }
}
