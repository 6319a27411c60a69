/*
 * Holds a faction number, indexed so entities can be fetched by faction.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class FactionComponent : IComponent {
    [EntityIndex] public int value;
}
