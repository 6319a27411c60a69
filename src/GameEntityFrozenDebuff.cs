/*
 * Stores a FrozenDebuff component with the floats beginTime, endTime and adjustSpeedRate, plus
 * accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public FrozenDebuffComponent frozenDebuff { get { return (FrozenDebuffComponent)GetComponent(GameComponentsLookup.FrozenDebuff); } }
    public bool hasFrozenDebuff { get { return HasComponent(GameComponentsLookup.FrozenDebuff); } }

    /// <summary>
    /// Add throws if the entity already has this component; to refresh an existing one, call
    /// Replace with the new times.
    /// </summary>
    public void AddFrozenDebuff(float newBeginTime, float newEndTime, float newAdjustSpeedRate) {
        var index = GameComponentsLookup.FrozenDebuff;
        var component = (FrozenDebuffComponent)CreateComponent(index, typeof(FrozenDebuffComponent));
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        // adjustSpeedRate is stored as passed, with no clamp, so any range rule lies with whoever
        // reads it.
        component.adjustSpeedRate = newAdjustSpeedRate;
        AddComponent(index, component);
    }

    public void ReplaceFrozenDebuff(float newBeginTime, float newEndTime, float newAdjustSpeedRate) {
        var index = GameComponentsLookup.FrozenDebuff;
        var component = (FrozenDebuffComponent)CreateComponent(index, typeof(FrozenDebuffComponent));
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        component.adjustSpeedRate = newAdjustSpeedRate;
        ReplaceComponent(index, component);
    }

    public void RemoveFrozenDebuff() {
        RemoveComponent(GameComponentsLookup.FrozenDebuff);
    }
}
