/*
 * Stores a uint in the entity's MasterId component, with accessors to read, test, add, replace and
 * remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public MasterIdComponent masterId { get { return (MasterIdComponent)GetComponent(GameComponentsLookup.MasterId); } }
    public bool hasMasterId { get { return HasComponent(GameComponentsLookup.MasterId); } }

    /// <summary>
    /// The value is a plain uint; nothing here checks that it matches any entity's Id.
    /// </summary>
    public void AddMasterId(uint newValue) {
        var index = GameComponentsLookup.MasterId;
        var component = (MasterIdComponent)CreateComponent(index, typeof(MasterIdComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace raises a replace event even when the new value equals the old one.
    /// </summary>
    public void ReplaceMasterId(uint newValue) {
        var index = GameComponentsLookup.MasterId;
        var component = (MasterIdComponent)CreateComponent(index, typeof(MasterIdComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMasterId() {
        RemoveComponent(GameComponentsLookup.MasterId);
    }
}
