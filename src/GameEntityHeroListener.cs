/*
 * Keeps IHeroListener objects in a list inside the HeroListener component. Whole-list methods set
 * or remove it. Two helpers add or drop one listener by editing the stored list and pushing it
 * back through ReplaceHeroListener, or by removing the component when the list empties.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HeroListenerComponent heroListener { get { return (HeroListenerComponent)GetComponent(GameComponentsLookup.HeroListener); } }
    public bool hasHeroListener { get { return HasComponent(GameComponentsLookup.HeroListener); } }

    public void AddHeroListener(List<IHeroListener> newValue) {
        var index = GameComponentsLookup.HeroListener;
        var component = (HeroListenerComponent)CreateComponent(index, typeof(HeroListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHeroListener(List<IHeroListener> newValue) {
        var index = GameComponentsLookup.HeroListener;
        var component = (HeroListenerComponent)CreateComponent(index, typeof(HeroListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHeroListener() {
        RemoveComponent(GameComponentsLookup.HeroListener);
    }

    /// <summary>
    /// The list is created on the first call; each later call appends, including repeats of the
    /// same listener.
    /// </summary>
    public void AddHeroListener(IHeroListener value) {
        var listeners = hasHeroListener
            ? heroListener.value
            : new List<IHeroListener>();
        listeners.Add(value);
        ReplaceHeroListener(listeners);
    }

    /// <summary>
    /// Needs hasHeroListener. If the removal empties the list and removeComponentWhenEmpty is true,
    /// the whole component is removed instead of replaced.
    /// </summary>
    public void RemoveHeroListener(IHeroListener value, bool removeComponentWhenEmpty = true) {
        var listeners = heroListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveHeroListener();
        } else {
            ReplaceHeroListener(listeners);
        }
    }
}
