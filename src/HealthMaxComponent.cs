/*
 * Holds base max health and buffed max; MasterBuffLifetime keeps the base and raises the buffed
 * value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Self)]
public class HealthMaxComponent : IComponent {
    public float value;

    public float buffedValue;
}
