/*
 * HeroMatchVO holds a hero's match profile. Its troopLvs and troopStars are indexed by a troop
 * config's troopIndex when troops are spawned or re-owned.
 */
using System.Collections.Generic;
using DefaultNamespace.configs;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

public class HeroMatchVO {
    public string nickname = "鼠标炸弹";
    public int level;
    public byte star;
    public List<SpellCasterVO> playerSkills; // 仅在排位赛时读取炸弹
    public List<int> troopLvs;
    public List<byte> troopStars;
}

public class HeroMatchComponent : IComponent {
    public HeroMatchVO value;
}
