/*
 * Holds a dash from a start position to an end position, with its start time and duration.
 */
using Entitas;
using UnityEngine;

public class DashMoveComponent : IComponent {
    public Vector3 beginPos;
    public Vector3 endPos;
    public float beginTime;
    public float duration;
}
