/*
 * Keeps IRotationListener objects in a list inside the RotationListener component. Beyond setting
 * or removing the whole list, two helpers add or remove one listener. They edit the stored list
 * and then call ReplaceRotationListener with it, or remove the component once the list is empty.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public RotationListenerComponent rotationListener { get { return (RotationListenerComponent)GetComponent(GameComponentsLookup.RotationListener); } }
    public bool hasRotationListener { get { return HasComponent(GameComponentsLookup.RotationListener); } }

    public void AddRotationListener(List<IRotationListener> newValue) {
        var index = GameComponentsLookup.RotationListener;
        var component = (RotationListenerComponent)CreateComponent(index, typeof(RotationListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceRotationListener(List<IRotationListener> newValue) {
        var index = GameComponentsLookup.RotationListener;
        var component = (RotationListenerComponent)CreateComponent(index, typeof(RotationListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveRotationListener() {
        RemoveComponent(GameComponentsLookup.RotationListener);
    }

    /// <summary>
    /// Creates the list and the component on the first call; later calls append to the same list
    /// without checking for repeats, e.g. adding R twice gives [R, R].
    /// </summary>
    public void AddRotationListener(IRotationListener value) {
        var listeners = hasRotationListener
            ? rotationListener.value
            : new List<IRotationListener>();
        listeners.Add(value);
        ReplaceRotationListener(listeners);
    }

    /// <summary>
    /// Needs hasRotationListener. Removing R from [R, R] leaves [R], since List.Remove drops only
    /// the first match.
    /// </summary>
    public void RemoveRotationListener(IRotationListener value, bool removeComponentWhenEmpty = true) {
        var listeners = rotationListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveRotationListener();
        } else {
            ReplaceRotationListener(listeners);
        }
    }
}
