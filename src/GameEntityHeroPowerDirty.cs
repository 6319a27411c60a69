/*
 * Exposes the HeroPowerDirty flag as the bool isHeroPowerDirty, adding the component when it is
 * set true and removing it when it is set false.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    /// <summary>
    /// The flag has no fields, so a single shared instance can serve any entity when the pool has
    /// none.
    /// </summary>
    static readonly HeroPowerDirtyComponent heroPowerDirtyComponent = new HeroPowerDirtyComponent();

    public bool isHeroPowerDirty {
        get { return HasComponent(GameComponentsLookup.HeroPowerDirty); }
        set {
            // Only a real change acts, so setting true again does not raise a second add event.
            if (value != isHeroPowerDirty) {
                var index = GameComponentsLookup.HeroPowerDirty;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : heroPowerDirtyComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
