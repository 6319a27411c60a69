/*
 * Keeps the entity's IDyingListener objects in a list held by the DyingListener component.
 * Whole-list methods add, replace or remove the component. The two single-listener helpers edit
 * the stored list in place and then either call ReplaceDyingListener with it or, when it empties,
 * remove the component.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public DyingListenerComponent dyingListener { get { return (DyingListenerComponent)GetComponent(GameComponentsLookup.DyingListener); } }
    public bool hasDyingListener { get { return HasComponent(GameComponentsLookup.DyingListener); } }

    public void AddDyingListener(List<IDyingListener> newValue) {
        var index = GameComponentsLookup.DyingListener;
        var component = (DyingListenerComponent)CreateComponent(index, typeof(DyingListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceDyingListener(List<IDyingListener> newValue) {
        var index = GameComponentsLookup.DyingListener;
        var component = (DyingListenerComponent)CreateComponent(index, typeof(DyingListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDyingListener() {
        RemoveComponent(GameComponentsLookup.DyingListener);
    }

    /// <summary>
    /// If no component exists, a new list is made and Replace adds the component; otherwise the
    /// existing list grows by one, duplicates included.
    /// </summary>
    public void AddDyingListener(IDyingListener value) {
        var listeners = hasDyingListener
            ? dyingListener.value
            : new List<IDyingListener>();
        listeners.Add(value);
        ReplaceDyingListener(listeners);
    }

    /// <summary>
    /// Requires hasDyingListener. With removeComponentWhenEmpty set to false, an emptied list stays
    /// attached as an empty component instead of being removed.
    /// </summary>
    public void RemoveDyingListener(IDyingListener value, bool removeComponentWhenEmpty = true) {
        var listeners = dyingListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveDyingListener();
        } else {
            ReplaceDyingListener(listeners);
        }
    }
}
