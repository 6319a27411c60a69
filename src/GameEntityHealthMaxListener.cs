/*
 * Keeps IHealthMaxListener objects in a list held by the HealthMaxListener component. Callers
 * either set the whole list or use the helpers to register and unregister one listener. The
 * helpers mutate the stored list and pass it to ReplaceHealthMaxListener, or remove the component
 * once the list is empty.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public HealthMaxListenerComponent healthMaxListener { get { return (HealthMaxListenerComponent)GetComponent(GameComponentsLookup.HealthMaxListener); } }
    public bool hasHealthMaxListener { get { return HasComponent(GameComponentsLookup.HealthMaxListener); } }

    public void AddHealthMaxListener(List<IHealthMaxListener> newValue) {
        var index = GameComponentsLookup.HealthMaxListener;
        var component = (HealthMaxListenerComponent)CreateComponent(index, typeof(HealthMaxListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHealthMaxListener(List<IHealthMaxListener> newValue) {
        var index = GameComponentsLookup.HealthMaxListener;
        var component = (HealthMaxListenerComponent)CreateComponent(index, typeof(HealthMaxListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthMaxListener() {
        RemoveComponent(GameComponentsLookup.HealthMaxListener);
    }

    /// <summary>
    /// When the component is absent, a new list is made and Replace adds the component; otherwise
    /// the listener is appended with no duplicate check.
    /// </summary>
    public void AddHealthMaxListener(IHealthMaxListener value) {
        var listeners = hasHealthMaxListener
            ? healthMaxListener.value
            : new List<IHealthMaxListener>();
        listeners.Add(value);
        ReplaceHealthMaxListener(listeners);
    }

    /// <summary>
    /// Requires the component. With the default flag, removing the last listener removes the
    /// component, e.g. [L] minus L gives an empty list and no component.
    /// </summary>
    public void RemoveHealthMaxListener(IHealthMaxListener value, bool removeComponentWhenEmpty = true) {
        var listeners = healthMaxListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveHealthMaxListener();
        } else {
            ReplaceHealthMaxListener(listeners);
        }
    }
}
