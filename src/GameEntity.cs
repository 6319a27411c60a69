/*
 * Gives the entity typed access to its AttackBackSwing component: read it, test for it, and add,
 * replace or remove it through its fixed slot in GameComponentsLookup. Add and Replace each take
 * an instance from CreateComponent and fill both fields, cdBeginTime and cdDuration, before
 * attaching it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity : Entitas.Entity {

    public AttackBackSwingComponent attackBackSwing { get { return (AttackBackSwingComponent)GetComponent(GameComponentsLookup.AttackBackSwing); } }
    public bool hasAttackBackSwing { get { return HasComponent(GameComponentsLookup.AttackBackSwing); } }

    /// <summary>
    /// Entitas' AddComponent throws if the entity already has this component, so call this only
    /// when hasAttackBackSwing is false.
    /// </summary>
    public void AddAttackBackSwing(float newCdBeginTime, float newCdDuration) {
        var index = GameComponentsLookup.AttackBackSwing;
        var component = (AttackBackSwingComponent)CreateComponent(index, typeof(AttackBackSwingComponent));
        component.cdBeginTime = newCdBeginTime;
        component.cdDuration = newCdDuration;
        AddComponent(index, component);
    }

    public void ReplaceAttackBackSwing(float newCdBeginTime, float newCdDuration) {
        var index = GameComponentsLookup.AttackBackSwing;
        var component = (AttackBackSwingComponent)CreateComponent(index, typeof(AttackBackSwingComponent));
        component.cdBeginTime = newCdBeginTime;
        component.cdDuration = newCdDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveAttackBackSwing() {
        RemoveComponent(GameComponentsLookup.AttackBackSwing);
    }
}
