/*
 * Holds one int in the entity's LockedCount component, with accessors to read, test, add, replace
 * and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public LockedCountComponent lockedCount { get { return (LockedCountComponent)GetComponent(GameComponentsLookup.LockedCount); } }
    public bool hasLockedCount { get { return HasComponent(GameComponentsLookup.LockedCount); } }

    public void AddLockedCount(int newValue) {
        var index = GameComponentsLookup.LockedCount;
        var component = (LockedCountComponent)CreateComponent(index, typeof(LockedCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// A count change is a read followed by a Replace, e.g. ReplaceLockedCount(lockedCount.value +
    /// 1) turns 3 into 4. Nothing here stops the value from going below zero.
    /// </summary>
    public void ReplaceLockedCount(int newValue) {
        var index = GameComponentsLookup.LockedCount;
        var component = (LockedCountComponent)CreateComponent(index, typeof(LockedCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLockedCount() {
        RemoveComponent(GameComponentsLookup.LockedCount);
    }
}
