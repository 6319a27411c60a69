/*
 * Holds the listeners that HealthMaxEventSystem calls when HealthMax is added.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class HealthMaxListenerComponent : IComponent {
    public List<IHealthMaxListener> value;
}
