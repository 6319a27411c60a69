/*
 * Stores a Walkable component with two floats, speed and buffedSpeed, and accessors to read, test,
 * add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public WalkableComponent walkable { get { return (WalkableComponent)GetComponent(GameComponentsLookup.Walkable); } }
    public bool hasWalkable { get { return HasComponent(GameComponentsLookup.Walkable); } }

    /// <summary>
    /// The two speeds are set independently; nothing here derives buffedSpeed from speed.
    /// </summary>
    public void AddWalkable(float newSpeed, float newBuffedSpeed) {
        var index = GameComponentsLookup.Walkable;
        var component = (WalkableComponent)CreateComponent(index, typeof(WalkableComponent));
        component.speed = newSpeed;
        component.buffedSpeed = newBuffedSpeed;
        AddComponent(index, component);
    }

    /// <summary>
    /// To change one speed, pass the other unchanged, e.g. with speed 4,
    /// ReplaceWalkable(walkable.speed, walkable.speed * 0.5f) keeps speed 4 and sets buffedSpeed to
    /// 2.
    /// </summary>
    public void ReplaceWalkable(float newSpeed, float newBuffedSpeed) {
        var index = GameComponentsLookup.Walkable;
        var component = (WalkableComponent)CreateComponent(index, typeof(WalkableComponent));
        component.speed = newSpeed;
        component.buffedSpeed = newBuffedSpeed;
        ReplaceComponent(index, component);
    }

    public void RemoveWalkable() {
        RemoveComponent(GameComponentsLookup.Walkable);
    }
}
