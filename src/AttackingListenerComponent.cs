/*
 * Holds the listeners that AttackingEventSystem calls when Attacking is added.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class AttackingListenerComponent : IComponent {
    public List<IAttackingListener> value;
}
