/*
 * Stores a DashMove component: begin and end positions as Vector3, plus a float beginTime and
 * duration, with accessors to read, test and change it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public DashMoveComponent dashMove { get { return (DashMoveComponent)GetComponent(GameComponentsLookup.DashMove); } }
    public bool hasDashMove { get { return HasComponent(GameComponentsLookup.DashMove); } }

    public void AddDashMove(UnityEngine.Vector3 newBeginPos, UnityEngine.Vector3 newEndPos, float newBeginTime, float newDuration) {
        var index = GameComponentsLookup.DashMove;
        var component = (DashMoveComponent)CreateComponent(index, typeof(DashMoveComponent));
        // Vector3 is a struct, so the positions are copied in; changing the caller's vectors
        // afterwards does not affect the stored component.
        component.beginPos = newBeginPos;
        component.endPos = newEndPos;
        component.beginTime = newBeginTime;
        component.duration = newDuration;
        AddComponent(index, component);
    }

    /// <summary>
    /// All four values are replaced together; no check is made that duration is positive or that
    /// the positions differ.
    /// </summary>
    public void ReplaceDashMove(UnityEngine.Vector3 newBeginPos, UnityEngine.Vector3 newEndPos, float newBeginTime, float newDuration) {
        var index = GameComponentsLookup.DashMove;
        var component = (DashMoveComponent)CreateComponent(index, typeof(DashMoveComponent));
        component.beginPos = newBeginPos;
        component.endPos = newEndPos;
        component.beginTime = newBeginTime;
        component.duration = newDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveDashMove() {
        RemoveComponent(GameComponentsLookup.DashMove);
    }
}
