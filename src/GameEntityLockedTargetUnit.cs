/*
 * Stores a LockedTargetUnit component holding a uint TargetId and a float LockedTimestamp. It has
 * the same layout as LockedMasterTarget but its own slot, so an entity can carry both.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public LockedTargetUnitComponent lockedTargetUnit { get { return (LockedTargetUnitComponent)GetComponent(GameComponentsLookup.LockedTargetUnit); } }
    public bool hasLockedTargetUnit { get { return HasComponent(GameComponentsLookup.LockedTargetUnit); } }

    /// <summary>
    /// Add throws if this component already exists; Replace covers both a first lock and a relock.
    /// </summary>
    public void AddLockedTargetUnit(uint newTargetId, float newLockedTimestamp) {
        var index = GameComponentsLookup.LockedTargetUnit;
        var component = (LockedTargetUnitComponent)CreateComponent(index, typeof(LockedTargetUnitComponent));
        component.TargetId = newTargetId;
        component.LockedTimestamp = newLockedTimestamp;
        AddComponent(index, component);
    }

    public void ReplaceLockedTargetUnit(uint newTargetId, float newLockedTimestamp) {
        var index = GameComponentsLookup.LockedTargetUnit;
        var component = (LockedTargetUnitComponent)CreateComponent(index, typeof(LockedTargetUnitComponent));
        // Both fields are overwritten on every call, because the instance may come from the pool
        // with values left by an earlier entity.
        component.TargetId = newTargetId;
        component.LockedTimestamp = newLockedTimestamp;
        ReplaceComponent(index, component);
    }

    public void RemoveLockedTargetUnit() {
        RemoveComponent(GameComponentsLookup.LockedTargetUnit);
    }
}
