/// <summary>
/// Entitas context named Meta whose entities have no component slots, created from index 0 with
/// SafeAERC reference counting.
/// </summary>
public sealed class MetaContext : Entitas.Context<MetaEntity>
{
    public MetaContext()
        : base(
            MetaComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo("Meta", MetaComponentsLookup.componentNames, MetaComponentsLookup.componentTypes),
            entity => new Entitas.SafeAERC(entity),
            () => new MetaEntity())
    {
    }
}
