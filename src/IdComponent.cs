/*
 * Holds the unit's id, primary-indexed so GetEntityWithId can find the entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

public class IdComponent : IComponent {
    [PrimaryEntityIndex] public uint value;
}
