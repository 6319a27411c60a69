/*
 * Keeps IPositionListener objects in a list inside the PositionListener component. Callers can set
 * or remove the whole list. They can also add and remove one listener through helpers that change
 * the stored list in place, then call ReplacePositionListener with it or remove the component when
 * it empties.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public PositionListenerComponent positionListener { get { return (PositionListenerComponent)GetComponent(GameComponentsLookup.PositionListener); } }
    public bool hasPositionListener { get { return HasComponent(GameComponentsLookup.PositionListener); } }

    public void AddPositionListener(List<IPositionListener> newValue) {
        var index = GameComponentsLookup.PositionListener;
        var component = (PositionListenerComponent)CreateComponent(index, typeof(PositionListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplacePositionListener(List<IPositionListener> newValue) {
        var index = GameComponentsLookup.PositionListener;
        var component = (PositionListenerComponent)CreateComponent(index, typeof(PositionListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemovePositionListener() {
        RemoveComponent(GameComponentsLookup.PositionListener);
    }

    /// <summary>
    /// The first call creates the list and, through Replace, the component; later calls append to
    /// the same list, duplicates allowed.
    /// </summary>
    public void AddPositionListener(IPositionListener value) {
        var listeners = hasPositionListener
            ? positionListener.value
            : new List<IPositionListener>();
        listeners.Add(value);
        ReplacePositionListener(listeners);
    }

    /// <summary>
    /// Requires the component. Only the first match is removed; when that leaves zero entries and
    /// the flag is true, the component goes away.
    /// </summary>
    public void RemovePositionListener(IPositionListener value, bool removeComponentWhenEmpty = true) {
        var listeners = positionListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemovePositionListener();
        } else {
            ReplacePositionListener(listeners);
        }
    }
}
