/*
 * Keeps a list of IFactionListener objects in the FactionListener component. It offers whole-list
 * add, replace and remove, plus helpers that register or drop one listener at a time. The helpers
 * edit the stored list itself and then pass it to ReplaceFactionListener, or remove the component
 * once the list is empty.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public FactionListenerComponent factionListener { get { return (FactionListenerComponent)GetComponent(GameComponentsLookup.FactionListener); } }
    public bool hasFactionListener { get { return HasComponent(GameComponentsLookup.FactionListener); } }

    public void AddFactionListener(List<IFactionListener> newValue) {
        var index = GameComponentsLookup.FactionListener;
        var component = (FactionListenerComponent)CreateComponent(index, typeof(FactionListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceFactionListener(List<IFactionListener> newValue) {
        var index = GameComponentsLookup.FactionListener;
        var component = (FactionListenerComponent)CreateComponent(index, typeof(FactionListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveFactionListener() {
        RemoveComponent(GameComponentsLookup.FactionListener);
    }

    /// <summary>
    /// The first call creates the list and the component; later calls append to the same list, e.g.
    /// adding L1 then L2 gives [L1, L2].
    /// </summary>
    public void AddFactionListener(IFactionListener value) {
        var listeners = hasFactionListener
            ? factionListener.value
            : new List<IFactionListener>();
        listeners.Add(value);
        ReplaceFactionListener(listeners);
    }

    /// <summary>
    /// Needs the component to be present. Removing a listener that is not in the list leaves the
    /// list unchanged but still calls Replace.
    /// </summary>
    public void RemoveFactionListener(IFactionListener value, bool removeComponentWhenEmpty = true) {
        var listeners = factionListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveFactionListener();
        } else {
            ReplaceFactionListener(listeners);
        }
    }
}
