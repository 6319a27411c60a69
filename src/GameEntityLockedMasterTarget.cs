/*
 * Stores a LockedMasterTarget component with a uint TargetId and a float LockedTimestamp, and
 * accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public LockedMasterTargetComponent lockedMasterTarget { get { return (LockedMasterTargetComponent)GetComponent(GameComponentsLookup.LockedMasterTarget); } }
    public bool hasLockedMasterTarget { get { return HasComponent(GameComponentsLookup.LockedMasterTarget); } }

    /// <summary>
    /// TargetId is a plain number; nothing here checks that an entity with that id exists, or keeps
    /// the value up to date.
    /// </summary>
    public void AddLockedMasterTarget(uint newTargetId, float newLockedTimestamp) {
        var index = GameComponentsLookup.LockedMasterTarget;
        var component = (LockedMasterTargetComponent)CreateComponent(index, typeof(LockedMasterTargetComponent));
        component.TargetId = newTargetId;
        component.LockedTimestamp = newLockedTimestamp;
        AddComponent(index, component);
    }

    /// <summary>
    /// Target and timestamp change in one Replace, so readers never see a new TargetId paired with
    /// an old LockedTimestamp.
    /// </summary>
    public void ReplaceLockedMasterTarget(uint newTargetId, float newLockedTimestamp) {
        var index = GameComponentsLookup.LockedMasterTarget;
        var component = (LockedMasterTargetComponent)CreateComponent(index, typeof(LockedMasterTargetComponent));
        component.TargetId = newTargetId;
        component.LockedTimestamp = newLockedTimestamp;
        ReplaceComponent(index, component);
    }

    public void RemoveLockedMasterTarget() {
        RemoveComponent(GameComponentsLookup.LockedMasterTarget);
    }
}
