/*
 * Attaches a LifeAbilityConfig to the entity as its ReflectRangeHitAbility component, read through
 * reflectRangeHitAbility.conf, with add, replace and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ReflectRangeHitAbilityComponent reflectRangeHitAbility { get { return (ReflectRangeHitAbilityComponent)GetComponent(GameComponentsLookup.ReflectRangeHitAbility); } }
    public bool hasReflectRangeHitAbility { get { return HasComponent(GameComponentsLookup.ReflectRangeHitAbility); } }

    /// <summary>
    /// The same LifeAbilityConfig type also feeds MaxHpAbility and FrozenCasterAbility; which
    /// ability a config belongs to is set by the component slot chosen, not by the config.
    /// </summary>
    public void AddReflectRangeHitAbility(Bomb.Scripts.configs.LifeAbilityConfig newConf) {
        var index = GameComponentsLookup.ReflectRangeHitAbility;
        var component = (ReflectRangeHitAbilityComponent)CreateComponent(index, typeof(ReflectRangeHitAbilityComponent));
        component.conf = newConf;
        AddComponent(index, component);
    }

    /// <summary>
    /// The config is kept by reference, so a later edit to it shows through without a replace
    /// event.
    /// </summary>
    public void ReplaceReflectRangeHitAbility(Bomb.Scripts.configs.LifeAbilityConfig newConf) {
        var index = GameComponentsLookup.ReflectRangeHitAbility;
        var component = (ReflectRangeHitAbilityComponent)CreateComponent(index, typeof(ReflectRangeHitAbilityComponent));
        component.conf = newConf;
        ReplaceComponent(index, component);
    }

    public void RemoveReflectRangeHitAbility() {
        RemoveComponent(GameComponentsLookup.ReflectRangeHitAbility);
    }
}
