/*
 * Attaches six float values (HitDamage, Range, AttackDuration, AttackCastDuration, AttackCd and
 * BuffedHitDamage) to an entity as one AttackCaster component, and lets callers read, test,
 * replace or remove it. The values are stored as passed, with no range checks.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public AttackCasterComponent attackCaster { get { return (AttackCasterComponent)GetComponent(GameComponentsLookup.AttackCaster); } }
    public bool hasAttackCaster { get { return HasComponent(GameComponentsLookup.AttackCaster); } }

    public void AddAttackCaster(float newHitDamage, float newRange, float newAttackDuration, float newAttackCastDuration, float newAttackCd, float newBuffedHitDamage) {
        var index = GameComponentsLookup.AttackCaster;
        // CreateComponent may hand back a pooled instance that still holds an earlier entity's
        // values, so every field is assigned before the component is attached.
        var component = (AttackCasterComponent)CreateComponent(index, typeof(AttackCasterComponent));
        component.HitDamage = newHitDamage;
        component.Range = newRange;
        component.AttackDuration = newAttackDuration;
        component.AttackCastDuration = newAttackCastDuration;
        component.AttackCd = newAttackCd;
        component.BuffedHitDamage = newBuffedHitDamage;
        AddComponent(index, component);
    }

    /// <summary>
    /// Unlike Add, this also works when no AttackCaster component exists yet. When one does,
    /// Entitas swaps in the new instance, returns the old one to the pool and raises a replace
    /// event, even if all six values are unchanged.
    /// </summary>
    public void ReplaceAttackCaster(float newHitDamage, float newRange, float newAttackDuration, float newAttackCastDuration, float newAttackCd, float newBuffedHitDamage) {
        var index = GameComponentsLookup.AttackCaster;
        var component = (AttackCasterComponent)CreateComponent(index, typeof(AttackCasterComponent));
        component.HitDamage = newHitDamage;
        component.Range = newRange;
        component.AttackDuration = newAttackDuration;
        component.AttackCastDuration = newAttackCastDuration;
        component.AttackCd = newAttackCd;
        component.BuffedHitDamage = newBuffedHitDamage;
        ReplaceComponent(index, component);
    }

    public void RemoveAttackCaster() {
        RemoveComponent(GameComponentsLookup.AttackCaster);
    }
}
