/*
 * Attaches a LifeAbilityConfig to the entity as its FrozenCasterAbility component, read through
 * frozenCasterAbility.conf and changed through Add, Replace or Remove.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public FrozenCasterAbilityComponent frozenCasterAbility { get { return (FrozenCasterAbilityComponent)GetComponent(GameComponentsLookup.FrozenCasterAbility); } }
    public bool hasFrozenCasterAbility { get { return HasComponent(GameComponentsLookup.FrozenCasterAbility); } }

    /// <summary>
    /// The config is stored by reference; the same LifeAbilityConfig object may also sit in
    /// MaxHpAbility or ReflectRangeHitAbility, which take the same type.
    /// </summary>
    public void AddFrozenCasterAbility(Bomb.Scripts.configs.LifeAbilityConfig newConf) {
        var index = GameComponentsLookup.FrozenCasterAbility;
        var component = (FrozenCasterAbilityComponent)CreateComponent(index, typeof(FrozenCasterAbilityComponent));
        component.conf = newConf;
        AddComponent(index, component);
    }

    public void ReplaceFrozenCasterAbility(Bomb.Scripts.configs.LifeAbilityConfig newConf) {
        var index = GameComponentsLookup.FrozenCasterAbility;
        var component = (FrozenCasterAbilityComponent)CreateComponent(index, typeof(FrozenCasterAbilityComponent));
        component.conf = newConf;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removal throws in Entitas if the component is absent, so check hasFrozenCasterAbility first
    /// when unsure.
    /// </summary>
    public void RemoveFrozenCasterAbility() {
        RemoveComponent(GameComponentsLookup.FrozenCasterAbility);
    }
}
