/// <summary>
/// Entitas context for Input entities, with helpers that keep PutSample on at most one entity,
/// carrying a troop config, a faction number and a position. Lookups go through a single-entity
/// group for InputMatcher.PutSample, so putSampleEntity is null when none exists, and putSample and
/// RemovePutSample need an entity. SetPutSample throws when one exists; ReplacePutSample updates it
/// in place or creates it. Entities get a one-slot component array, creation indices from 0 and
/// SafeAERC reference counting.
/// </summary>
public sealed class InputContext : Entitas.Context<InputEntity>
{
    public InputEntity putSampleEntity { get { return GetGroup(InputMatcher.PutSample).GetSingleEntity(); } }
    public PutSampleComponent putSample { get { return putSampleEntity.putSample; } }
    public bool hasPutSample { get { return putSampleEntity != null; } }

    public InputEntity SetPutSample(TroopConfig newTroopConfig, int newFaction, UnityEngine.Vector3 newPos)
    {
        if (hasPutSample) {
            throw new Entitas.EntitasException("Could not set PutSample!\n" + this + " already has an entity with PutSampleComponent!",
                "You should check if the context already has a putSampleEntity before setting it or use context.ReplacePutSample().");
        }
        var entity = CreateEntity();
        entity.AddPutSample(newTroopConfig, newFaction, newPos);
        return entity;
    }

    public void ReplacePutSample(TroopConfig newTroopConfig, int newFaction, UnityEngine.Vector3 newPos)
    {
        var entity = putSampleEntity;
        if (entity == null) {
            entity = SetPutSample(newTroopConfig, newFaction, newPos);
        } else {
            entity.ReplacePutSample(newTroopConfig, newFaction, newPos);
        }
    }

    public void RemovePutSample()
    {
        putSampleEntity.Destroy();
    }

    public InputContext()
        : base(
            InputComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo("Input", InputComponentsLookup.componentNames, InputComponentsLookup.componentTypes),
            entity => new Entitas.SafeAERC(entity),
            () => new InputEntity())
    {
    }
}
