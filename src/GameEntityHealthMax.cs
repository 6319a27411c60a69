/*
 * Stores a HealthMax component with two floats, value and buffedValue, and accessors to read,
 * test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HealthMaxComponent healthMax { get { return (HealthMaxComponent)GetComponent(GameComponentsLookup.HealthMax); } }
    public bool hasHealthMax { get { return HasComponent(GameComponentsLookup.HealthMax); } }

    /// <summary>
    /// The two values are set independently; nothing here derives buffedValue from value or keeps
    /// one above the other.
    /// </summary>
    public void AddHealthMax(float newValue, float newBuffedValue) {
        var index = GameComponentsLookup.HealthMax;
        var component = (HealthMaxComponent)CreateComponent(index, typeof(HealthMaxComponent));
        component.value = newValue;
        component.buffedValue = newBuffedValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// To change one of the pair, pass the other unchanged, e.g. ReplaceHealthMax(healthMax.value,
    /// 120f).
    /// </summary>
    public void ReplaceHealthMax(float newValue, float newBuffedValue) {
        var index = GameComponentsLookup.HealthMax;
        var component = (HealthMaxComponent)CreateComponent(index, typeof(HealthMaxComponent));
        component.value = newValue;
        component.buffedValue = newBuffedValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthMax() {
        RemoveComponent(GameComponentsLookup.HealthMax);
    }
}
