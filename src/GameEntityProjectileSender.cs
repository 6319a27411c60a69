/*
 * Attaches a ProjectileConfig to the entity as its ProjectileSender component, read through
 * projectileSender.projectile, with add, replace and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ProjectileSenderComponent projectileSender { get { return (ProjectileSenderComponent)GetComponent(GameComponentsLookup.ProjectileSender); } }
    public bool hasProjectileSender { get { return HasComponent(GameComponentsLookup.ProjectileSender); } }

    /// <summary>
    /// The field is named projectile but holds the config object, not a Projectile component; the
    /// object is stored by reference.
    /// </summary>
    public void AddProjectileSender(DefaultNamespace.configs.ProjectileConfig newProjectile) {
        var index = GameComponentsLookup.ProjectileSender;
        var component = (ProjectileSenderComponent)CreateComponent(index, typeof(ProjectileSenderComponent));
        component.projectile = newProjectile;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace works whether or not the component exists, and raises a replace event if it does.
    /// </summary>
    public void ReplaceProjectileSender(DefaultNamespace.configs.ProjectileConfig newProjectile) {
        var index = GameComponentsLookup.ProjectileSender;
        var component = (ProjectileSenderComponent)CreateComponent(index, typeof(ProjectileSenderComponent));
        component.projectile = newProjectile;
        ReplaceComponent(index, component);
    }

    public void RemoveProjectileSender() {
        RemoveComponent(GameComponentsLookup.ProjectileSender);
    }
}
