/*
 * Entity type for the Meta context; adds nothing to Entitas's Entity.
 */
using Entitas;
public sealed class MetaEntity : Entity
{
}
