/*
 * Attaches a Dictionary keyed by uint with float values to the entity as its GivenUpList
 * component, stored in the field blacklist.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;
using System.Collections.Generic;

public sealed partial class GameEntity {

    public GivenUpListComponent givenUpList { get { return (GivenUpListComponent)GetComponent(GameComponentsLookup.GivenUpList); } }
    public bool hasGivenUpList { get { return HasComponent(GameComponentsLookup.GivenUpList); } }

    public void AddGivenUpList(Dictionary<uint, float> newBlacklist) {
        var index = GameComponentsLookup.GivenUpList;
        var component = (GivenUpListComponent)CreateComponent(index, typeof(GivenUpListComponent));
        // The dictionary is stored by reference. Adding or removing entries later changes the
        // component without any replace event, so call Replace when observers must see the change.
        component.blacklist = newBlacklist;
        AddComponent(index, component);
    }

    public void ReplaceGivenUpList(Dictionary<uint, float> newBlacklist) {
        var index = GameComponentsLookup.GivenUpList;
        var component = (GivenUpListComponent)CreateComponent(index, typeof(GivenUpListComponent));
        component.blacklist = newBlacklist;
        ReplaceComponent(index, component);
    }

    public void RemoveGivenUpList() {
        RemoveComponent(GameComponentsLookup.GivenUpList);
    }
}
