/*
 * Stores a Quaternion in the entity's Rotation component, with accessors to read, test, add,
 * replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public RotationComponent rotation { get { return (RotationComponent)GetComponent(GameComponentsLookup.Rotation); } }
    public bool hasRotation { get { return HasComponent(GameComponentsLookup.Rotation); } }

    /// <summary>
    /// The quaternion is stored as passed; nothing here normalizes it.
    /// </summary>
    public void AddRotation(UnityEngine.Quaternion newValue) {
        var index = GameComponentsLookup.Rotation;
        var component = (RotationComponent)CreateComponent(index, typeof(RotationComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Turns go through Replace, which copies the struct in and raises a replace event for systems
    /// watching Rotation.
    /// </summary>
    public void ReplaceRotation(UnityEngine.Quaternion newValue) {
        var index = GameComponentsLookup.Rotation;
        var component = (RotationComponent)CreateComponent(index, typeof(RotationComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveRotation() {
        RemoveComponent(GameComponentsLookup.Rotation);
    }
}
