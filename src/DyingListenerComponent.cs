/*
 * Holds the listeners that DyingEventSystem calls when Dying is set.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class DyingListenerComponent : IComponent {
    public List<IDyingListener> value;
}
