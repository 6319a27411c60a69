/*
 * Keeps the config asset a unit was spawned from; TroopChangeMaster casts it back to TroopConfig.
 */
using Entitas;
using UnityEngine;

public class ConfigSoComponent : IComponent {
    public ScriptableObject value;
}
