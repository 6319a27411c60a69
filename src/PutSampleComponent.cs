/*
 * Unique input request that holds a troop config, a faction and a position.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Input, Unique]
public class PutSampleComponent: IComponent
{
    public TroopConfig TroopConfig;
    public int faction;
    public Vector3 pos;
}
