/*
 * Stores a single byte Star in the entity's AwakenStar component, with read, test, add, replace
 * and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public AwakenStarComponent awakenStar { get { return (AwakenStarComponent)GetComponent(GameComponentsLookup.AwakenStar); } }
    public bool hasAwakenStar { get { return HasComponent(GameComponentsLookup.AwakenStar); } }

    /// <summary>
    /// Star is a byte, so callers must keep it within 0 to 255; an unchecked cast from a larger int
    /// wraps, e.g. (byte)256 gives 0.
    /// </summary>
    public void AddAwakenStar(byte newStar) {
        var index = GameComponentsLookup.AwakenStar;
        var component = (AwakenStarComponent)CreateComponent(index, typeof(AwakenStarComponent));
        component.Star = newStar;
        AddComponent(index, component);
    }

    public void ReplaceAwakenStar(byte newStar) {
        var index = GameComponentsLookup.AwakenStar;
        var component = (AwakenStarComponent)CreateComponent(index, typeof(AwakenStarComponent));
        component.Star = newStar;
        ReplaceComponent(index, component);
    }

    public void RemoveAwakenStar() {
        RemoveComponent(GameComponentsLookup.AwakenStar);
    }
}
