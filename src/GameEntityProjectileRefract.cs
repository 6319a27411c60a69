/*
 * Stores an int LeftTimes in the entity's ProjectileRefract component, with accessors to read,
 * test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ProjectileRefractComponent projectileRefract { get { return (ProjectileRefractComponent)GetComponent(GameComponentsLookup.ProjectileRefract); } }
    public bool hasProjectileRefract { get { return HasComponent(GameComponentsLookup.ProjectileRefract); } }

    public void AddProjectileRefract(int newLeftTimes) {
        var index = GameComponentsLookup.ProjectileRefract;
        var component = (ProjectileRefractComponent)CreateComponent(index, typeof(ProjectileRefractComponent));
        component.LeftTimes = newLeftTimes;
        AddComponent(index, component);
    }

    /// <summary>
    /// A countdown is a read followed by a Replace, e.g.
    /// ReplaceProjectileRefract(projectileRefract.LeftTimes - 1) turns 2 into 1. Nothing here stops
    /// at zero or removes the component.
    /// </summary>
    public void ReplaceProjectileRefract(int newLeftTimes) {
        var index = GameComponentsLookup.ProjectileRefract;
        var component = (ProjectileRefractComponent)CreateComponent(index, typeof(ProjectileRefractComponent));
        component.LeftTimes = newLeftTimes;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the component is absent.
    /// </summary>
    public void RemoveProjectileRefract() {
        RemoveComponent(GameComponentsLookup.ProjectileRefract);
    }
}
