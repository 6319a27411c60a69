/*
 * Stores a SceneBuffArea component with eleven values: caster master id, faction, the
 * precalcValues list, the SkillConfig, a radius, pos and pos2, and beginTime, endTime,
 * lastTickTime and tickInterval. It offers the usual read, test, add, replace and remove
 * accessors. Add and Replace both fill every field before attaching, because a pooled instance may
 * hold old values.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;
using System.Collections.Generic;

public sealed partial class GameEntity {

    public SceneBuffAreaComponent sceneBuffArea { get { return (SceneBuffAreaComponent)GetComponent(GameComponentsLookup.SceneBuffArea); } }
    public bool hasSceneBuffArea { get { return HasComponent(GameComponentsLookup.SceneBuffArea); } }

    /// <summary>
    /// Add throws if the entity already has this component, so each area is set up once and then
    /// changed through Replace.
    /// </summary>
    public void AddSceneBuffArea(uint newCasterMasterId, int newFaction, List<float> newPrecalcValues, Bomb.Scripts.configs.SkillConfig newSkillConfig, float newRadius, UnityEngine.Vector3 newPos, Vector3 newPos2, float newBeginTime, float newEndTime, float newLastTickTime, float newTickInterval) {
        var index = GameComponentsLookup.SceneBuffArea;
        var component = (SceneBuffAreaComponent)CreateComponent(index, typeof(SceneBuffAreaComponent));
        component.casterMasterId = newCasterMasterId;
        component.faction = newFaction;
        // precalcValues and SkillConfig are stored by reference, while the two Vector3 positions
        // are copied in.
        component.precalcValues = newPrecalcValues;
        component.SkillConfig = newSkillConfig;
        component.radius = newRadius;
        component.pos = newPos;
        component.pos2 = newPos2;
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        component.lastTickTime = newLastTickTime;
        component.tickInterval = newTickInterval;
        AddComponent(index, component);
    }

    /// <summary>
    /// Updating lastTickTime alone still means passing all eleven values: the current ones from
    /// sceneBuffArea, with only newLastTickTime set to the current time.
    /// </summary>
    public void ReplaceSceneBuffArea(uint newCasterMasterId, int newFaction, List<float> newPrecalcValues, Bomb.Scripts.configs.SkillConfig newSkillConfig, float newRadius, UnityEngine.Vector3 newPos, Vector3 newPos2, float newBeginTime, float newEndTime, float newLastTickTime, float newTickInterval) {
        var index = GameComponentsLookup.SceneBuffArea;
        var component = (SceneBuffAreaComponent)CreateComponent(index, typeof(SceneBuffAreaComponent));
        component.casterMasterId = newCasterMasterId;
        component.faction = newFaction;
        component.precalcValues = newPrecalcValues;
        component.SkillConfig = newSkillConfig;
        component.radius = newRadius;
        component.pos = newPos;
        component.pos2 = newPos2;
        component.beginTime = newBeginTime;
        component.endTime = newEndTime;
        component.lastTickTime = newLastTickTime;
        component.tickInterval = newTickInterval;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the component is absent.
    /// </summary>
    public void RemoveSceneBuffArea() {
        RemoveComponent(GameComponentsLookup.SceneBuffArea);
    }
}
