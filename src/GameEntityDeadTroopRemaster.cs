/*
 * Holds a DeadTroopRemaster component with two uint ids, FromMasterId and ToMasterId, and the
 * usual accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public DeadTroopRemasterComponent deadTroopRemaster { get { return (DeadTroopRemasterComponent)GetComponent(GameComponentsLookup.DeadTroopRemaster); } }
    public bool hasDeadTroopRemaster { get { return HasComponent(GameComponentsLookup.DeadTroopRemaster); } }

    /// <summary>
    /// Add throws in Entitas if the entity already has this component; use Replace to overwrite an
    /// existing pair.
    /// </summary>
    public void AddDeadTroopRemaster(uint newFromMasterId, uint newToMasterId) {
        var index = GameComponentsLookup.DeadTroopRemaster;
        var component = (DeadTroopRemasterComponent)CreateComponent(index, typeof(DeadTroopRemasterComponent));
        // The ids are stored as given; the code does not reject equal From and To values.
        component.FromMasterId = newFromMasterId;
        component.ToMasterId = newToMasterId;
        AddComponent(index, component);
    }

    public void ReplaceDeadTroopRemaster(uint newFromMasterId, uint newToMasterId) {
        var index = GameComponentsLookup.DeadTroopRemaster;
        var component = (DeadTroopRemasterComponent)CreateComponent(index, typeof(DeadTroopRemasterComponent));
        component.FromMasterId = newFromMasterId;
        component.ToMasterId = newToMasterId;
        ReplaceComponent(index, component);
    }

    public void RemoveDeadTroopRemaster() {
        RemoveComponent(GameComponentsLookup.DeadTroopRemaster);
    }
}
