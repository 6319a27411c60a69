/*
 * Stores a uint in the entity's Id component, with accessors to read, test, add, replace and
 * remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public IdComponent id { get { return (IdComponent)GetComponent(GameComponentsLookup.Id); } }
    public bool hasId { get { return HasComponent(GameComponentsLookup.Id); } }

    /// <summary>
    /// Nothing here checks that the value is unused by any other entity; uniqueness, if needed,
    /// rests with the caller.
    /// </summary>
    public void AddId(uint newValue) {
        var index = GameComponentsLookup.Id;
        var component = (IdComponent)CreateComponent(index, typeof(IdComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceId(uint newValue) {
        var index = GameComponentsLookup.Id;
        var component = (IdComponent)CreateComponent(index, typeof(IdComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removal throws if the entity has no Id component.
    /// </summary>
    public void RemoveId() {
        RemoveComponent(GameComponentsLookup.Id);
    }
}
