/*
 * Holds the owning hero's id, indexed so a master's troops can be found.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public class MasterIdComponent : IComponent {
    [EntityIndex] public uint value;
}
