/*
 * Stores a StackableBuff component: a BuffConfig, a uint targetId, a float beginTime and endTime,
 * and a float value, with accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public StackableBuffComponent stackableBuff { get { return (StackableBuffComponent)GetComponent(GameComponentsLookup.StackableBuff); } }
    public bool hasStackableBuff { get { return HasComponent(GameComponentsLookup.StackableBuff); } }

    /// <summary>
    /// An entity holds at most one StackableBuff component at a time: Add throws if one exists, and
    /// Replace overwrites all five fields.
    /// </summary>
    public void AddStackableBuff(Bomb.Scripts.configs.BuffConfig newBuffConfig, uint newTargetId, float newBeginTime, float newEndTime, float newValue) {
        var index = GameComponentsLookup.StackableBuff;
        var component = (StackableBuffComponent)CreateComponent(index, typeof(StackableBuffComponent));
        component.BuffConfig = newBuffConfig;
        // targetId is a plain uint; nothing here checks that it names an existing entity.
        component.targetId = newTargetId;
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// To change only value, pass the rest back unchanged, e.g. ReplaceStackableBuff(b.BuffConfig,
    /// b.targetId, b.beginTime, b.endTime, b.value + 1f), where b is stackableBuff.
    /// </summary>
    public void ReplaceStackableBuff(Bomb.Scripts.configs.BuffConfig newBuffConfig, uint newTargetId, float newBeginTime, float newEndTime, float newValue) {
        var index = GameComponentsLookup.StackableBuff;
        var component = (StackableBuffComponent)CreateComponent(index, typeof(StackableBuffComponent));
        component.BuffConfig = newBuffConfig;
        component.targetId = newTargetId;
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveStackableBuff() {
        RemoveComponent(GameComponentsLookup.StackableBuff);
    }
}
