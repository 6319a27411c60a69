/*
 * Stores a SpellCaster component holding a List of SpellCasterVO and a float HitDamage, with
 * accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;
using System.Collections.Generic;

public sealed partial class GameEntity {

    public SpellCasterComponent spellCaster { get { return (SpellCasterComponent)GetComponent(GameComponentsLookup.SpellCaster); } }
    public bool hasSpellCaster { get { return HasComponent(GameComponentsLookup.SpellCaster); } }

    public void AddSpellCaster(List<SpellCasterVO> newSpellList, float newHitDamage) {
        var index = GameComponentsLookup.SpellCaster;
        var component = (SpellCasterComponent)CreateComponent(index, typeof(SpellCasterComponent));
        // The list is stored by reference, so adding or removing entries later changes the
        // component without a replace event; call Replace when observers must see the change.
        component.spellList = newSpellList;
        component.HitDamage = newHitDamage;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace sets both fields together; pass the current spellList to change only HitDamage.
    /// </summary>
    public void ReplaceSpellCaster(List<SpellCasterVO> newSpellList, float newHitDamage) {
        var index = GameComponentsLookup.SpellCaster;
        var component = (SpellCasterComponent)CreateComponent(index, typeof(SpellCasterComponent));
        component.spellList = newSpellList;
        component.HitDamage = newHitDamage;
        ReplaceComponent(index, component);
    }

    public void RemoveSpellCaster() {
        RemoveComponent(GameComponentsLookup.SpellCaster);
    }
}
