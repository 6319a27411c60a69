/*
 * Maps the Dying flag onto the bool isDying, adding the component when it is set true and removing
 * it when it is set false.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    /// <summary>
    /// With no fields to fill, the pooled or shared instance can be attached as it is.
    /// </summary>
    static readonly DyingComponent dyingComponent = new DyingComponent();

    public bool isDying {
        get { return HasComponent(GameComponentsLookup.Dying); }
        set {
            // e.g. setting isDying = true twice adds only once; the second call sees isDying
            // already true and skips.
            if (value != isDying) {
                var index = GameComponentsLookup.Dying;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : dyingComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
