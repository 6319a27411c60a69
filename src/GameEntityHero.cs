/*
 * Stores a Hero component: a uint FightPower, a float ArmyRadius, a Vector3 ArmyCenterPos, an int
 * numTroops and a float Courage, with accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HeroComponent hero { get { return (HeroComponent)GetComponent(GameComponentsLookup.Hero); } }
    public bool hasHero { get { return HasComponent(GameComponentsLookup.Hero); } }

    /// <summary>
    /// Add throws if the entity already has a Hero component, so it fits one-time setup; later
    /// updates go through Replace. ArmyCenterPos is a struct and is copied in.
    /// </summary>
    public void AddHero(uint newFightPower, float newArmyRadius, UnityEngine.Vector3 newArmyCenterPos, int newNumTroops, float newCourage) {
        var index = GameComponentsLookup.Hero;
        var component = (HeroComponent)CreateComponent(index, typeof(HeroComponent));
        component.FightPower = newFightPower;
        component.ArmyRadius = newArmyRadius;
        component.ArmyCenterPos = newArmyCenterPos;
        component.numTroops = newNumTroops;
        component.Courage = newCourage;
        AddComponent(index, component);
    }

    /// <summary>
    /// Updating any one field still means passing all five, e.g. ReplaceHero(hero.FightPower,
    /// hero.ArmyRadius, newCenter, hero.numTroops, hero.Courage).
    /// </summary>
    public void ReplaceHero(uint newFightPower, float newArmyRadius, UnityEngine.Vector3 newArmyCenterPos, int newNumTroops, float newCourage) {
        var index = GameComponentsLookup.Hero;
        var component = (HeroComponent)CreateComponent(index, typeof(HeroComponent));
        component.FightPower = newFightPower;
        component.ArmyRadius = newArmyRadius;
        component.ArmyCenterPos = newArmyCenterPos;
        component.numTroops = newNumTroops;
        component.Courage = newCourage;
        ReplaceComponent(index, component);
    }

    public void RemoveHero() {
        RemoveComponent(GameComponentsLookup.Hero);
    }
}
