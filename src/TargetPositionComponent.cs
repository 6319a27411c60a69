/*
 * Holds a destination point; CastProjectile sets it to the aimed position.
 */
using Entitas;
using UnityEngine;

public class TargetPositionComponent : IComponent {
    public Vector3 value;
}
