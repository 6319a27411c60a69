/*
 * Stores an InvincibleBuff component with a float beginTime and endTime, and accessors to read,
 * test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public InvincibleBuffComponent invincibleBuff { get { return (InvincibleBuffComponent)GetComponent(GameComponentsLookup.InvincibleBuff); } }
    public bool hasInvincibleBuff { get { return HasComponent(GameComponentsLookup.InvincibleBuff); } }

    /// <summary>
    /// Add throws if the component is already present. Extending an existing window means calling
    /// Replace, e.g. ReplaceInvincibleBuff(invincibleBuff.beginTime, invincibleBuff.endTime + 2f).
    /// </summary>
    public void AddInvincibleBuff(float newBeginTime, float newEndTime) {
        var index = GameComponentsLookup.InvincibleBuff;
        var component = (InvincibleBuffComponent)CreateComponent(index, typeof(InvincibleBuffComponent));
        component.beginTime = newBeginTime;
        // The times are stored as passed; an endTime earlier than beginTime is not rejected.
        component.endTime = newEndTime;
        AddComponent(index, component);
    }

    public void ReplaceInvincibleBuff(float newBeginTime, float newEndTime) {
        var index = GameComponentsLookup.InvincibleBuff;
        var component = (InvincibleBuffComponent)CreateComponent(index, typeof(InvincibleBuffComponent));
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        ReplaceComponent(index, component);
    }

    public void RemoveInvincibleBuff() {
        RemoveComponent(GameComponentsLookup.InvincibleBuff);
    }
}
