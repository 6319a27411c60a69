/*
 * Keeps a list of IAttackingListener objects in the AttackingListener component. Besides setting
 * or removing the whole list, two helpers add or remove a single listener. They reuse the stored
 * list and push it back through ReplaceAttackingListener, or remove the component when the list
 * empties.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using System.Collections.Generic;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public AttackingListenerComponent attackingListener { get { return (AttackingListenerComponent)GetComponent(GameComponentsLookup.AttackingListener); } }
    public bool hasAttackingListener { get { return HasComponent(GameComponentsLookup.AttackingListener); } }

    public void AddAttackingListener(List<IAttackingListener> newValue) {
        var index = GameComponentsLookup.AttackingListener;
        var component = (AttackingListenerComponent)CreateComponent(index, typeof(AttackingListenerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceAttackingListener(List<IAttackingListener> newValue) {
        var index = GameComponentsLookup.AttackingListener;
        var component = (AttackingListenerComponent)CreateComponent(index, typeof(AttackingListenerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveAttackingListener() {
        RemoveComponent(GameComponentsLookup.AttackingListener);
    }

    /// <summary>
    /// Creates the list on first use. The same listener added twice appears twice, since List.Add
    /// does not check for duplicates.
    /// </summary>
    public void AddAttackingListener(IAttackingListener value) {
        var listeners = hasAttackingListener
            ? attackingListener.value
            : new List<IAttackingListener>();
        listeners.Add(value);
        ReplaceAttackingListener(listeners);
    }

    /// <summary>
    /// Needs the component to exist. List.Remove drops only the first match and does nothing if the
    /// value is absent. e.g. [A, B] minus A leaves [B] and replaces; then minus B leaves an empty
    /// list and, by default, removes the component.
    /// </summary>
    public void RemoveAttackingListener(IAttackingListener value, bool removeComponentWhenEmpty = true) {
        var listeners = attackingListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveAttackingListener();
        } else {
            ReplaceAttackingListener(listeners);
        }
    }
}
