/*
 * Keeps IIdleListener objects in a list inside the IdleListener component. Apart from setting or
 * removing the whole list, two helpers add or remove one listener. They change the stored list in
 * place and then call ReplaceIdleListener with it, or remove the component when it empties.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public IdleListenerComponent idleListener { get { return (IdleListenerComponent)GetComponent(GameComponentsLookup.IdleListener); } }
    public bool hasIdleListener { get { return HasComponent(GameComponentsLookup.IdleListener); } }

    public void AddIdleListener(List<IIdleListener> newValue) {
        var index = GameComponentsLookup.IdleListener;
        var component = (IdleListenerComponent)CreateComponent(index, typeof(IdleListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceIdleListener(List<IIdleListener> newValue) {
        var index = GameComponentsLookup.IdleListener;
        var component = (IdleListenerComponent)CreateComponent(index, typeof(IdleListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveIdleListener() {
        RemoveComponent(GameComponentsLookup.IdleListener);
    }

    /// <summary>
    /// Creates the list on first use; after that, appends to it, with no check for repeats.
    /// </summary>
    public void AddIdleListener(IIdleListener value) {
        var listeners = hasIdleListener
            ? idleListener.value
            : new List<IIdleListener>();
        listeners.Add(value);
        ReplaceIdleListener(listeners);
    }

    /// <summary>
    /// Requires the component. When the last listener goes and the flag is left true, the component
    /// is removed rather than kept empty.
    /// </summary>
    public void RemoveIdleListener(IIdleListener value, bool removeComponentWhenEmpty = true) {
        var listeners = idleListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveIdleListener();
        } else {
            ReplaceIdleListener(listeners);
        }
    }
}
