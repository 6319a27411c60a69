/*
 * Stores one int in the entity's LockedCountToHeal component, separate from LockedCount, with
 * accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public LockedCountToHealComponent lockedCountToHeal { get { return (LockedCountToHealComponent)GetComponent(GameComponentsLookup.LockedCountToHeal); } }
    public bool hasLockedCountToHeal { get { return HasComponent(GameComponentsLookup.LockedCountToHeal); } }

    /// <summary>
    /// Add throws if the component already exists; Replace both creates and updates it.
    /// </summary>
    public void AddLockedCountToHeal(int newValue) {
        var index = GameComponentsLookup.LockedCountToHeal;
        var component = (LockedCountToHealComponent)CreateComponent(index, typeof(LockedCountToHealComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// The int is stored as passed, with no bound, so decrementing past zero gives negative values,
    /// e.g. 0 - 1 stores -1.
    /// </summary>
    public void ReplaceLockedCountToHeal(int newValue) {
        var index = GameComponentsLookup.LockedCountToHeal;
        var component = (LockedCountToHealComponent)CreateComponent(index, typeof(LockedCountToHealComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLockedCountToHeal() {
        RemoveComponent(GameComponentsLookup.LockedCountToHeal);
    }
}
