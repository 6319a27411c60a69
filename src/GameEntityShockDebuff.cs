/*
 * Stores a ShockDebuff component with a float beginTime and endTime, and accessors to read, test,
 * add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ShockDebuffComponent shockDebuff { get { return (ShockDebuffComponent)GetComponent(GameComponentsLookup.ShockDebuff); } }
    public bool hasShockDebuff { get { return HasComponent(GameComponentsLookup.ShockDebuff); } }

    /// <summary>
    /// Add throws if a ShockDebuff is already present; Replace both creates and overwrites it, e.g.
    /// to restart the window.
    /// </summary>
    public void AddShockDebuff(float newBeginTime, float newEndTime) {
        var index = GameComponentsLookup.ShockDebuff;
        var component = (ShockDebuffComponent)CreateComponent(index, typeof(ShockDebuffComponent));
        component.beginTime = newBeginTime;
        // The times are stored as passed, with no check that endTime is later than beginTime.
        component.endTime = newEndTime;
        AddComponent(index, component);
    }

    public void ReplaceShockDebuff(float newBeginTime, float newEndTime) {
        var index = GameComponentsLookup.ShockDebuff;
        var component = (ShockDebuffComponent)CreateComponent(index, typeof(ShockDebuffComponent));
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        ReplaceComponent(index, component);
    }

    public void RemoveShockDebuff() {
        RemoveComponent(GameComponentsLookup.ShockDebuff);
    }
}
