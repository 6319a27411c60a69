/*
 * Stores a Projectile component with nine values: start position and timestamp, duration, maxY,
 * damage, explodeRadius, the caster and caster master ids, and the compactOnFloor flag. Accessors
 * read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ProjectileComponent projectile { get { return (ProjectileComponent)GetComponent(GameComponentsLookup.Projectile); } }
    public bool hasProjectile { get { return HasComponent(GameComponentsLookup.Projectile); } }

    /// <summary>
    /// Add throws if the entity already has a Projectile component, so a projectile entity is set
    /// up once here and changed later only through Replace.
    /// </summary>
    public void AddProjectile(UnityEngine.Vector3 newFromPos, float newFromTimestamp, float newDuration, float newMaxY, float newDamage, float newExplodeRadius, uint newCasterId, uint newCasterMasterId, bool newCompactOnFloor) {
        var index = GameComponentsLookup.Projectile;
        var component = (ProjectileComponent)CreateComponent(index, typeof(ProjectileComponent));
        // fromPos is a Vector3 struct and is copied in, so later changes to the caller's vector do
        // not move the stored start point.
        component.fromPos = newFromPos;
        component.fromTimestamp = newFromTimestamp;
        component.duration = newDuration;
        component.maxY = newMaxY;
        component.damage = newDamage;
        component.explodeRadius = newExplodeRadius;
        component.casterId = newCasterId;
        component.casterMasterId = newCasterMasterId;
        component.compactOnFloor = newCompactOnFloor;
        AddComponent(index, component);
    }

    /// <summary>
    /// Every field must be passed again even to change one, e.g. to add damage, pass
    /// projectile.damage + 5f together with the other eight current values.
    /// </summary>
    public void ReplaceProjectile(UnityEngine.Vector3 newFromPos, float newFromTimestamp, float newDuration, float newMaxY, float newDamage, float newExplodeRadius, uint newCasterId, uint newCasterMasterId, bool newCompactOnFloor) {
        var index = GameComponentsLookup.Projectile;
        var component = (ProjectileComponent)CreateComponent(index, typeof(ProjectileComponent));
        component.fromPos = newFromPos;
        component.fromTimestamp = newFromTimestamp;
        component.duration = newDuration;
        component.maxY = newMaxY;
        component.damage = newDamage;
        component.explodeRadius = newExplodeRadius;
        component.casterId = newCasterId;
        component.casterMasterId = newCasterMasterId;
        component.compactOnFloor = newCompactOnFloor;
        ReplaceComponent(index, component);
    }

    public void RemoveProjectile() {
        RemoveComponent(GameComponentsLookup.Projectile);
    }
}
