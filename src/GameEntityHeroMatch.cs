/*
 * Attaches a HeroMatchVO to the entity as its HeroMatch component, with read, test, add, replace
 * and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HeroMatchComponent heroMatch { get { return (HeroMatchComponent)GetComponent(GameComponentsLookup.HeroMatch); } }
    public bool hasHeroMatch { get { return HasComponent(GameComponentsLookup.HeroMatch); } }

    /// <summary>
    /// Add throws if a HeroMatch component is already present; Replace covers both the first set
    /// and later ones.
    /// </summary>
    public void AddHeroMatch(HeroMatchVO newValue) {
        var index = GameComponentsLookup.HeroMatch;
        var component = (HeroMatchComponent)CreateComponent(index, typeof(HeroMatchComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHeroMatch(HeroMatchVO newValue) {
        var index = GameComponentsLookup.HeroMatch;
        var component = (HeroMatchComponent)CreateComponent(index, typeof(HeroMatchComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removing a component the entity lacks throws in Entitas, so test hasHeroMatch first when
    /// unsure.
    /// </summary>
    public void RemoveHeroMatch() {
        RemoveComponent(GameComponentsLookup.HeroMatch);
    }
}
