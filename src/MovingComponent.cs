/*
 * Flag for moving units that fires Self events; TroopDie clears it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class MovingComponent : IComponent {
}
