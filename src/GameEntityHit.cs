/*
 * Stores a Hit component: a float Damage, the uint ids AttackReceiver and AttackCasterMaster, and
 * a HitType, with accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HitComponent hit { get { return (HitComponent)GetComponent(GameComponentsLookup.Hit); } }
    public bool hasHit { get { return HasComponent(GameComponentsLookup.Hit); } }

    /// <summary>
    /// Add throws if the entity already carries a Hit component. A second hit on the same entity
    /// before this one is removed must therefore use Replace, which overwrites the first.
    /// </summary>
    public void AddHit(float newDamage, uint newAttackReceiver, uint newAttackCasterMaster, HitType newType) {
        var index = GameComponentsLookup.Hit;
        var component = (HitComponent)CreateComponent(index, typeof(HitComponent));
        // Damage is stored as passed, with no sign or range check.
        component.Damage = newDamage;
        component.AttackReceiver = newAttackReceiver;
        component.AttackCasterMaster = newAttackCasterMaster;
        component.Type = newType;
        AddComponent(index, component);
    }

    public void ReplaceHit(float newDamage, uint newAttackReceiver, uint newAttackCasterMaster, HitType newType) {
        var index = GameComponentsLookup.Hit;
        var component = (HitComponent)CreateComponent(index, typeof(HitComponent));
        component.Damage = newDamage;
        component.AttackReceiver = newAttackReceiver;
        component.AttackCasterMaster = newAttackCasterMaster;
        component.Type = newType;
        ReplaceComponent(index, component);
    }

    public void RemoveHit() {
        RemoveComponent(GameComponentsLookup.Hit);
    }
}
