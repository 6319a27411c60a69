/*
 * Flag for idle units; spawning sets it and TroopDie clears it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class IdleComponent : IComponent {
}
