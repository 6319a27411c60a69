/*
 * Holds the listeners that HealthEventSystem calls when Health is added.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class HealthListenerComponent : IComponent {
    public List<IHealthListener> value;
}
