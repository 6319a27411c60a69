/*
 * Holds a world position with Self events. GetQuadBounds gives a 1 by 1 x/z rect centred on it, so
 * (3,0,5) yields corner (2.5,4.5).
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;
using utils;

[Game]
[Event(EventTarget.Self)]
public class PositionComponent : IComponent, IQuadBounds {
    // x z
    public Vector3 value;

    public Rect GetQuadBounds() {
        return new Rect(value.x - 0.5f, value.z - 0.5f, 1, 1);
    }
}
