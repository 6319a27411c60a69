/*
 * Stores a TeamCenter component with an int faction and a reference to another GameEntity, held as
 * heroEntity, plus the usual accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public TeamCenterComponent teamCenter { get { return (TeamCenterComponent)GetComponent(GameComponentsLookup.TeamCenter); } }
    public bool hasTeamCenter { get { return HasComponent(GameComponentsLookup.TeamCenter); } }

    public void AddTeamCenter(int newFaction, GameEntity newHeroEntity) {
        var index = GameComponentsLookup.TeamCenter;
        var component = (TeamCenterComponent)CreateComponent(index, typeof(TeamCenterComponent));
        component.faction = newFaction;
        // heroEntity is a direct entity reference; nothing here updates the field if that entity
        // changes or is destroyed.
        component.heroEntity = newHeroEntity;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace overwrites faction and heroEntity together.
    /// </summary>
    public void ReplaceTeamCenter(int newFaction, GameEntity newHeroEntity) {
        var index = GameComponentsLookup.TeamCenter;
        var component = (TeamCenterComponent)CreateComponent(index, typeof(TeamCenterComponent));
        component.faction = newFaction;
        component.heroEntity = newHeroEntity;
        ReplaceComponent(index, component);
    }

    public void RemoveTeamCenter() {
        RemoveComponent(GameComponentsLookup.TeamCenter);
    }
}
