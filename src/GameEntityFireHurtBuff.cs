/*
 * Stores a FireHurtBuff component: the floats tickInterval, lastTickTime, endTime and hitDmg, plus
 * the uint casterMasterId, with accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public FireHurtBuffComponent fireHurtBuff { get { return (FireHurtBuffComponent)GetComponent(GameComponentsLookup.FireHurtBuff); } }
    public bool hasFireHurtBuff { get { return HasComponent(GameComponentsLookup.FireHurtBuff); } }

    public void AddFireHurtBuff(float newTickInterval, float newLastTickTime, float newEndTime, float newHitDmg, uint newCasterMasterId) {
        var index = GameComponentsLookup.FireHurtBuff;
        var component = (FireHurtBuffComponent)CreateComponent(index, typeof(FireHurtBuffComponent));
        component.tickInterval = newTickInterval;
        // lastTickTime is part of the component, so updating it means calling Replace with all
        // five values, e.g. ReplaceFireHurtBuff(b.tickInterval, now, b.endTime, b.hitDmg,
        // b.casterMasterId), where b is fireHurtBuff.
        component.lastTickTime = newLastTickTime;
        component.endTime = newEndTime;
        component.hitDmg = newHitDmg;
        component.casterMasterId = newCasterMasterId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace pulls a fresh or pooled instance and overwrites every field, so no value from the
    /// previous component carries over.
    /// </summary>
    public void ReplaceFireHurtBuff(float newTickInterval, float newLastTickTime, float newEndTime, float newHitDmg, uint newCasterMasterId) {
        var index = GameComponentsLookup.FireHurtBuff;
        var component = (FireHurtBuffComponent)CreateComponent(index, typeof(FireHurtBuffComponent));
        component.tickInterval = newTickInterval;
        component.lastTickTime = newLastTickTime;
        component.endTime = newEndTime;
        component.hitDmg = newHitDmg;
        component.casterMasterId = newCasterMasterId;
        ReplaceComponent(index, component);
    }

    public void RemoveFireHurtBuff() {
        RemoveComponent(GameComponentsLookup.FireHurtBuff);
    }
}
