/*
 * Maps the Idle flag onto the bool isIdle: reading tests for the component, and writing adds or
 * removes it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    /// <summary>
    /// Shared fallback instance, used when the pool for this flag is empty.
    /// </summary>
    static readonly IdleComponent idleComponent = new IdleComponent();

    public bool isIdle {
        get { return HasComponent(GameComponentsLookup.Idle); }
        set {
            // Writes that match the current state are ignored, so no event fires for them.
            if (value != isIdle) {
                var index = GameComponentsLookup.Idle;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : idleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
