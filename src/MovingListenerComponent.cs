/*
 * Holds a list of listeners of the IMovingListener type for this entity.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[DontGenerate(false)]
public sealed class MovingListenerComponent : IComponent {
    public List<IMovingListener> value;
}
