/*
 * Stores an entity's Attacking component: the SkillConfig in use, a float AttackBeginTimestamp and
 * an AttackPhrase value of the nested AttackPhraseDefines type. Callers read it through attacking
 * and change it only as a whole, through Add, Replace or Remove.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public AttackingComponent attacking { get { return (AttackingComponent)GetComponent(GameComponentsLookup.Attacking); } }
    public bool hasAttacking { get { return HasComponent(GameComponentsLookup.Attacking); } }

    public void AddAttacking(Bomb.Scripts.configs.SkillConfig newSkill, float newAttackBeginTimestamp, AttackingComponent.AttackPhraseDefines newAttackPhrase) {
        var index = GameComponentsLookup.Attacking;
        var component = (AttackingComponent)CreateComponent(index, typeof(AttackingComponent));
        // Skill is stored by reference, so the component shares the SkillConfig object with every
        // other holder of it.
        component.Skill = newSkill;
        component.AttackBeginTimestamp = newAttackBeginTimestamp;
        component.AttackPhrase = newAttackPhrase;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use Replace to move between phrases: it swaps the whole component and raises a replace event
    /// that reactive systems can observe.
    /// </summary>
    public void ReplaceAttacking(Bomb.Scripts.configs.SkillConfig newSkill, float newAttackBeginTimestamp, AttackingComponent.AttackPhraseDefines newAttackPhrase) {
        var index = GameComponentsLookup.Attacking;
        var component = (AttackingComponent)CreateComponent(index, typeof(AttackingComponent));
        component.Skill = newSkill;
        component.AttackBeginTimestamp = newAttackBeginTimestamp;
        component.AttackPhrase = newAttackPhrase;
        ReplaceComponent(index, component);
    }

    public void RemoveAttacking() {
        RemoveComponent(GameComponentsLookup.Attacking);
    }
}
