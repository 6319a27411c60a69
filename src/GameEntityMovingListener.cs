/*
 * Keeps IMovingListener objects in a list inside the MovingListener component. The whole list can
 * be set or removed directly. One listener at a time can also be changed through helpers that edit
 * the stored list, then pass it to ReplaceMovingListener or remove the component when the list
 * empties.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public MovingListenerComponent movingListener { get { return (MovingListenerComponent)GetComponent(GameComponentsLookup.MovingListener); } }
    public bool hasMovingListener { get { return HasComponent(GameComponentsLookup.MovingListener); } }

    public void AddMovingListener(List<IMovingListener> newValue) {
        var index = GameComponentsLookup.MovingListener;
        var component = (MovingListenerComponent)CreateComponent(index, typeof(MovingListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMovingListener(List<IMovingListener> newValue) {
        var index = GameComponentsLookup.MovingListener;
        var component = (MovingListenerComponent)CreateComponent(index, typeof(MovingListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMovingListener() {
        RemoveComponent(GameComponentsLookup.MovingListener);
    }

    /// <summary>
    /// On first use, makes a new list and Replace adds the component; afterwards, appends to the
    /// stored list, repeats included.
    /// </summary>
    public void AddMovingListener(IMovingListener value) {
        var listeners = hasMovingListener
            ? movingListener.value
            : new List<IMovingListener>();
        listeners.Add(value);
        ReplaceMovingListener(listeners);
    }

    /// <summary>
    /// Needs hasMovingListener. e.g. [A, B] minus C stays [A, B] and is replaced anyway, while [A]
    /// minus A empties the list and, by default, removes the component.
    /// </summary>
    public void RemoveMovingListener(IMovingListener value, bool removeComponentWhenEmpty = true) {
        var listeners = movingListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveMovingListener();
        } else {
            ReplaceMovingListener(listeners);
        }
    }
}
