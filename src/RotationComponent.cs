/*
 * Holds the facing; spawns face +x for the player faction and -x for others.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
[Event(EventTarget.Self)]
public class RotationComponent : IComponent {
    public Quaternion value;
}
