/*
 * Attaches a LifeAbilityConfig to the entity as its MaxHpAbility component, read through
 * maxHpAbility.conf, with add, replace and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public MaxHpAbilityComponent maxHpAbility { get { return (MaxHpAbilityComponent)GetComponent(GameComponentsLookup.MaxHpAbility); } }
    public bool hasMaxHpAbility { get { return HasComponent(GameComponentsLookup.MaxHpAbility); } }

    /// <summary>
    /// The config object is stored by reference, so edits to its fields after this call show
    /// through the component with no replace event.
    /// </summary>
    public void AddMaxHpAbility(Bomb.Scripts.configs.LifeAbilityConfig newConf) {
        var index = GameComponentsLookup.MaxHpAbility;
        var component = (MaxHpAbilityComponent)CreateComponent(index, typeof(MaxHpAbilityComponent));
        component.conf = newConf;
        AddComponent(index, component);
    }

    public void ReplaceMaxHpAbility(Bomb.Scripts.configs.LifeAbilityConfig newConf) {
        var index = GameComponentsLookup.MaxHpAbility;
        var component = (MaxHpAbilityComponent)CreateComponent(index, typeof(MaxHpAbilityComponent));
        component.conf = newConf;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the component is absent.
    /// </summary>
    public void RemoveMaxHpAbility() {
        RemoveComponent(GameComponentsLookup.MaxHpAbility);
    }
}
