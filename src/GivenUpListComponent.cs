/*
 * Holds a per-unit map from entity id to a float, which starts empty on spawn.
 */
using System.Collections.Generic;
using DefaultNamespace.configs;
using Entitas;
using UnityEngine;

public class GivenUpListComponent : IComponent {
    public Dictionary<uint, float> blacklist;
}
