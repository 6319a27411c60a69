/*
 * Team-centre marker keyed by faction that holds its hero entity; each faction can have only one.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

public class TeamCenterComponent : IComponent {
    [PrimaryEntityIndex] public int faction;
    public GameEntity heroEntity;
}
