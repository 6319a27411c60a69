/*
 * Exposes the Moving flag as the bool isMoving, adding the component when it is set true and
 * removing it when it is set false.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    /// <summary>
    /// Fallback instance for when the pool is empty. It is shared across entities, which works
    /// because the flag holds no fields.
    /// </summary>
    static readonly MovingComponent movingComponent = new MovingComponent();

    public bool isMoving {
        get { return HasComponent(GameComponentsLookup.Moving); }
        set {
            // Repeated writes of the same value do nothing.
            if (value != isMoving) {
                var index = GameComponentsLookup.Moving;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : movingComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
