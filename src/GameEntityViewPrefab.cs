/*
 * Attaches a UnityEngine.GameObject to the entity as its ViewPrefab component, read through
 * viewPrefab.prefab, with add, replace and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ViewPrefabComponent viewPrefab { get { return (ViewPrefabComponent)GetComponent(GameComponentsLookup.ViewPrefab); } }
    public bool hasViewPrefab { get { return HasComponent(GameComponentsLookup.ViewPrefab); } }

    /// <summary>
    /// Only the reference to the GameObject is stored; nothing here instantiates it.
    /// </summary>
    public void AddViewPrefab(UnityEngine.GameObject newPrefab) {
        var index = GameComponentsLookup.ViewPrefab;
        var component = (ViewPrefabComponent)CreateComponent(index, typeof(ViewPrefabComponent));
        component.prefab = newPrefab;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace works whether or not the component exists, and raises a replace event when it does.
    /// </summary>
    public void ReplaceViewPrefab(UnityEngine.GameObject newPrefab) {
        var index = GameComponentsLookup.ViewPrefab;
        var component = (ViewPrefabComponent)CreateComponent(index, typeof(ViewPrefabComponent));
        component.prefab = newPrefab;
        ReplaceComponent(index, component);
    }

    public void RemoveViewPrefab() {
        RemoveComponent(GameComponentsLookup.ViewPrefab);
    }
}
