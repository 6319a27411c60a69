/*
 * Holds the listeners that IdleEventSystem calls when Idle is set.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class IdleListenerComponent : IComponent {
    public List<IIdleListener> value;
}
