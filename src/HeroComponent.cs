/*
 * Holds a hero's stats with Self events: troop cap, fight power, army radius and centre, and
 * courage. SpawnHero derives courage from faction and intelligence.
 */
using Bomb.Scripts.controllers;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// 主将属性
/// </summary>
[Game]
[Event(EventTarget.Self)]
public class HeroComponent: IComponent {

    public int numTroops; // 可带兵数，看程序其实是兵数上限
    public uint FightPower = 1;
    public float ArmyRadius = 2;
    public Vector3 ArmyCenterPos = Vector3.zero;

    /// <summary>
    /// 勇气用于减少跨阵营攻击
    /// </summary>
    public float Courage = 1f;
}
