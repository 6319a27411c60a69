/*
 * Attaches a UnityEngine.ScriptableObject to the entity as its ConfigSo component, with read,
 * test, add, replace and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public ConfigSoComponent configSo { get { return (ConfigSoComponent)GetComponent(GameComponentsLookup.ConfigSo); } }
    public bool hasConfigSo { get { return HasComponent(GameComponentsLookup.ConfigSo); } }

    /// <summary>
    /// The parameter is typed as the ScriptableObject base class, so readers of configSo.value must
    /// cast it to the concrete asset type they expect. The asset is stored by reference.
    /// </summary>
    public void AddConfigSo(UnityEngine.ScriptableObject newValue) {
        var index = GameComponentsLookup.ConfigSo;
        var component = (ConfigSoComponent)CreateComponent(index, typeof(ConfigSoComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceConfigSo(UnityEngine.ScriptableObject newValue) {
        var index = GameComponentsLookup.ConfigSo;
        var component = (ConfigSoComponent)CreateComponent(index, typeof(ConfigSoComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveConfigSo() {
        RemoveComponent(GameComponentsLookup.ConfigSo);
    }
}
