/*
 * Keeps IHealthListener objects in a list inside the HealthListener component. The whole-list
 * methods set or drop the component. The single-listener helpers change the stored list in place
 * and hand it back to ReplaceHealthListener, or remove the component when the list empties.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HealthListenerComponent healthListener { get { return (HealthListenerComponent)GetComponent(GameComponentsLookup.HealthListener); } }
    public bool hasHealthListener { get { return HasComponent(GameComponentsLookup.HealthListener); } }

    public void AddHealthListener(List<IHealthListener> newValue) {
        var index = GameComponentsLookup.HealthListener;
        var component = (HealthListenerComponent)CreateComponent(index, typeof(HealthListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHealthListener(List<IHealthListener> newValue) {
        var index = GameComponentsLookup.HealthListener;
        var component = (HealthListenerComponent)CreateComponent(index, typeof(HealthListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthListener() {
        RemoveComponent(GameComponentsLookup.HealthListener);
    }

    /// <summary>
    /// Reuses the existing list when there is one; a listener added twice is held twice.
    /// </summary>
    public void AddHealthListener(IHealthListener value) {
        var listeners = hasHealthListener
            ? healthListener.value
            : new List<IHealthListener>();
        listeners.Add(value);
        ReplaceHealthListener(listeners);
    }

    /// <summary>
    /// Fails without a HealthListener component. Only the first match is removed. An emptied list
    /// removes the component unless removeComponentWhenEmpty is false.
    /// </summary>
    public void RemoveHealthListener(IHealthListener value, bool removeComponentWhenEmpty = true) {
        var listeners = healthListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveHealthListener();
        } else {
            ReplaceHealthListener(listeners);
        }
    }
}
