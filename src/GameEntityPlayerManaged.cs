/*
 * Exposes the PlayerManaged flag as the bool isPlayerManaged, adding the component when it is set
 * true and removing it when it is set false.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    /// <summary>
    /// One shared instance stands in for any entity when the pool for this flag is empty.
    /// </summary>
    static readonly PlayerManagedComponent playerManagedComponent = new PlayerManagedComponent();

    public bool isPlayerManaged {
        get { return HasComponent(GameComponentsLookup.PlayerManaged); }
        set {
            // Only a change of state adds or removes the component; writing the same value does
            // nothing.
            if (value != isPlayerManaged) {
                var index = GameComponentsLookup.PlayerManaged;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : playerManagedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
