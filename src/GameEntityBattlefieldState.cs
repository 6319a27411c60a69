/*
 * Gives the entity a BattlefieldState component holding one value of the nested States enum, with
 * accessors to read, test and change it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public BattlefieldStateComponent battlefieldState { get { return (BattlefieldStateComponent)GetComponent(GameComponentsLookup.BattlefieldState); } }
    public bool hasBattlefieldState { get { return HasComponent(GameComponentsLookup.BattlefieldState); } }

    public void AddBattlefieldState(BattlefieldStateComponent.States newValue) {
        var index = GameComponentsLookup.BattlefieldState;
        var component = (BattlefieldStateComponent)CreateComponent(index, typeof(BattlefieldStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// A state change goes through Replace. It works whether or not the component exists yet, and
    /// it raises a replace event when the component does exist, so systems watching this component
    /// see the transition.
    /// </summary>
    public void ReplaceBattlefieldState(BattlefieldStateComponent.States newValue) {
        var index = GameComponentsLookup.BattlefieldState;
        var component = (BattlefieldStateComponent)CreateComponent(index, typeof(BattlefieldStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveBattlefieldState() {
        RemoveComponent(GameComponentsLookup.BattlefieldState);
    }
}
