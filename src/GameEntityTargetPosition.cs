/*
 * Stores a Vector3 in the entity's TargetPosition component, separate from Position, with
 * accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public TargetPositionComponent targetPosition { get { return (TargetPositionComponent)GetComponent(GameComponentsLookup.TargetPosition); } }
    public bool hasTargetPosition { get { return HasComponent(GameComponentsLookup.TargetPosition); } }

    /// <summary>
    /// Vector3 is a struct, so the value is copied in; later changes to the caller's vector leave
    /// the stored target unchanged.
    /// </summary>
    public void AddTargetPosition(UnityEngine.Vector3 newValue) {
        var index = GameComponentsLookup.TargetPosition;
        var component = (TargetPositionComponent)CreateComponent(index, typeof(TargetPositionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceTargetPosition(UnityEngine.Vector3 newValue) {
        var index = GameComponentsLookup.TargetPosition;
        var component = (TargetPositionComponent)CreateComponent(index, typeof(TargetPositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the component is absent; check hasTargetPosition first when unsure.
    /// </summary>
    public void RemoveTargetPosition() {
        RemoveComponent(GameComponentsLookup.TargetPosition);
    }
}
