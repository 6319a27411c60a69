/*
 * Stores an InArmyPos component with an int index and a Vector3 pos, plus accessors to read, test,
 * add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public InArmyPosComponent inArmyPos { get { return (InArmyPosComponent)GetComponent(GameComponentsLookup.InArmyPos); } }
    public bool hasInArmyPos { get { return HasComponent(GameComponentsLookup.InArmyPos); } }

    public void AddInArmyPos(int newIndex, UnityEngine.Vector3 newPos) {
        var index = GameComponentsLookup.InArmyPos;
        var component = (InArmyPosComponent)CreateComponent(index, typeof(InArmyPosComponent));
        // Inside these methods, the local named index holds the component slot, while newIndex is
        // the value written to the component's own index field; the two are unrelated numbers.
        component.index = newIndex;
        component.pos = newPos;
        AddComponent(index, component);
    }

    public void ReplaceInArmyPos(int newIndex, UnityEngine.Vector3 newPos) {
        var index = GameComponentsLookup.InArmyPos;
        var component = (InArmyPosComponent)CreateComponent(index, typeof(InArmyPosComponent));
        component.index = newIndex;
        component.pos = newPos;
        ReplaceComponent(index, component);
    }

    public void RemoveInArmyPos() {
        RemoveComponent(GameComponentsLookup.InArmyPos);
    }
}
