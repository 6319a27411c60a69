/*
 * Flag that TroopDie sets; its Self event notifies the entity's listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class DyingComponent : IComponent {
}
