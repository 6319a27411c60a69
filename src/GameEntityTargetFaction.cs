/*
 * Stores an int in the entity's TargetFaction component, kept in its own slot apart from Faction,
 * with accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public TargetFactionComponent targetFaction { get { return (TargetFactionComponent)GetComponent(GameComponentsLookup.TargetFaction); } }
    public bool hasTargetFaction { get { return HasComponent(GameComponentsLookup.TargetFaction); } }

    /// <summary>
    /// Add throws if the component exists; Replace both sets and updates it, and raises a replace
    /// event.
    /// </summary>
    public void AddTargetFaction(int newValue) {
        var index = GameComponentsLookup.TargetFaction;
        var component = (TargetFactionComponent)CreateComponent(index, typeof(TargetFactionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceTargetFaction(int newValue) {
        var index = GameComponentsLookup.TargetFaction;
        var component = (TargetFactionComponent)CreateComponent(index, typeof(TargetFactionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removal throws if the entity has no TargetFaction component.
    /// </summary>
    public void RemoveTargetFaction() {
        RemoveComponent(GameComponentsLookup.TargetFaction);
    }
}
