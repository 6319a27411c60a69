/*
 * Holds a slot index and a position for a unit within its army.
 */
using Entitas;
using UnityEngine;

public class InArmyPosComponent : IComponent {
    public int index;
    public Vector3 pos;
}
