/*
 * Stores a SkillCast component: the SkillConfig plus three uint ids (casterId, toHeroId and
 * lockedTargetId), with accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public SkillCastComponent skillCast { get { return (SkillCastComponent)GetComponent(GameComponentsLookup.SkillCast); } }
    public bool hasSkillCast { get { return HasComponent(GameComponentsLookup.SkillCast); } }

    /// <summary>
    /// Add throws if the entity already has a SkillCast, so a second cast on the same entity must
    /// use Replace, which overwrites the first.
    /// </summary>
    public void AddSkillCast(Bomb.Scripts.configs.SkillConfig newSkillConfig, uint newCasterId, uint newToHeroId, uint newLockedTargetId) {
        var index = GameComponentsLookup.SkillCast;
        var component = (SkillCastComponent)CreateComponent(index, typeof(SkillCastComponent));
        // SkillConfig is stored by reference; the three ids are plain numbers, not checked against
        // any entity.
        component.SkillConfig = newSkillConfig;
        component.casterId = newCasterId;
        component.toHeroId = newToHeroId;
        component.lockedTargetId = newLockedTargetId;
        AddComponent(index, component);
    }

    public void ReplaceSkillCast(Bomb.Scripts.configs.SkillConfig newSkillConfig, uint newCasterId, uint newToHeroId, uint newLockedTargetId) {
        var index = GameComponentsLookup.SkillCast;
        var component = (SkillCastComponent)CreateComponent(index, typeof(SkillCastComponent));
        component.SkillConfig = newSkillConfig;
        component.casterId = newCasterId;
        component.toHeroId = newToHeroId;
        component.lockedTargetId = newLockedTargetId;
        ReplaceComponent(index, component);
    }

    public void RemoveSkillCast() {
        RemoveComponent(GameComponentsLookup.SkillCast);
    }
}
