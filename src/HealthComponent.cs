/*
 * Holds current health with Self events; TroopDie sets it to zero.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Event(EventTarget.Self)]
public class HealthComponent : IComponent {
    public float value;
}
