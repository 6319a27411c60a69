/*
 * Stores an int faction value in the entity's Faction component, with accessors to read, test,
 * add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public FactionComponent faction { get { return (FactionComponent)GetComponent(GameComponentsLookup.Faction); } }
    public bool hasFaction { get { return HasComponent(GameComponentsLookup.Faction); } }

    public void AddFaction(int newValue) {
        var index = GameComponentsLookup.Faction;
        var component = (FactionComponent)CreateComponent(index, typeof(FactionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Changing faction through Replace raises a replace event that an observer of this component
    /// can pick up. Writing faction.value directly would change the number without any event.
    /// </summary>
    public void ReplaceFaction(int newValue) {
        var index = GameComponentsLookup.Faction;
        var component = (FactionComponent)CreateComponent(index, typeof(FactionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveFaction() {
        RemoveComponent(GameComponentsLookup.Faction);
    }
}
