/*
 * Records a DeadTroop component on an entity: a uint OldMasterId, the TroopConfig and a
 * RespawnPosition vector. Callers read it through deadTroop and set it as a whole through Add,
 * Replace or Remove.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public DeadTroopComponent deadTroop { get { return (DeadTroopComponent)GetComponent(GameComponentsLookup.DeadTroop); } }
    public bool hasDeadTroop { get { return HasComponent(GameComponentsLookup.DeadTroop); } }

    public void AddDeadTroop(uint newOldMasterId, TroopConfig newTroopConfig, Vector3 newRespawnPosition) {
        var index = GameComponentsLookup.DeadTroop;
        var component = (DeadTroopComponent)CreateComponent(index, typeof(DeadTroopComponent));
        // OldMasterId is a plain uint; nothing here checks that any entity carries a matching
        // masterId.
        component.OldMasterId = newOldMasterId;
        // TroopConfig is kept by reference, while the Vector3 RespawnPosition is copied.
        component.TroopConfig = newTroopConfig;
        component.RespawnPosition = newRespawnPosition;
        AddComponent(index, component);
    }

    public void ReplaceDeadTroop(uint newOldMasterId, TroopConfig newTroopConfig, Vector3 newRespawnPosition) {
        var index = GameComponentsLookup.DeadTroop;
        var component = (DeadTroopComponent)CreateComponent(index, typeof(DeadTroopComponent));
        component.OldMasterId = newOldMasterId;
        component.TroopConfig = newTroopConfig;
        component.RespawnPosition = newRespawnPosition;
        ReplaceComponent(index, component);
    }

    public void RemoveDeadTroop() {
        RemoveComponent(GameComponentsLookup.DeadTroop);
    }
}
