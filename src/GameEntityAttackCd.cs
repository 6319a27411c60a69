/*
 * Holds the AttackCd component on an entity, a pair of floats cdBeginTime and cdDuration, with
 * read, test, add, replace and remove accessors.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    /// <summary>
    /// Entitas throws when reading a component the entity lacks, so test hasAttackCd before reading
    /// attackCd.
    /// </summary>
    public AttackCdComponent attackCd { get { return (AttackCdComponent)GetComponent(GameComponentsLookup.AttackCd); } }
    public bool hasAttackCd { get { return HasComponent(GameComponentsLookup.AttackCd); } }

    public void AddAttackCd(float newCdBeginTime, float newCdDuration) {
        var index = GameComponentsLookup.AttackCd;
        var component = (AttackCdComponent)CreateComponent(index, typeof(AttackCdComponent));
        component.cdBeginTime = newCdBeginTime;
        component.cdDuration = newCdDuration;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both values are overwritten together; to change only one, pass the current value of the
    /// other, e.g. ReplaceAttackCd(attackCd.cdBeginTime, 2f).
    /// </summary>
    public void ReplaceAttackCd(float newCdBeginTime, float newCdDuration) {
        var index = GameComponentsLookup.AttackCd;
        var component = (AttackCdComponent)CreateComponent(index, typeof(AttackCdComponent));
        component.cdBeginTime = newCdBeginTime;
        component.cdDuration = newCdDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveAttackCd() {
        RemoveComponent(GameComponentsLookup.AttackCd);
    }
}
