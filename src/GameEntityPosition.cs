/*
 * Stores a Vector3 in the entity's Position component, with accessors to read, test, add, replace
 * and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public PositionComponent position { get { return (PositionComponent)GetComponent(GameComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(GameComponentsLookup.Position); } }

    public void AddPosition(UnityEngine.Vector3 newValue) {
        var index = GameComponentsLookup.Position;
        var component = (PositionComponent)CreateComponent(index, typeof(PositionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Moves go through Replace, which copies the vector in and raises a replace event that systems
    /// watching Position can pick up.
    /// </summary>
    public void ReplacePosition(UnityEngine.Vector3 newValue) {
        var index = GameComponentsLookup.Position;
        var component = (PositionComponent)CreateComponent(index, typeof(PositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the entity has no Position component.
    /// </summary>
    public void RemovePosition() {
        RemoveComponent(GameComponentsLookup.Position);
    }
}
