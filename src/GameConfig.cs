/*
 * Holds the game-wide config asset, created from the Config/GameConfig menu. It stores lists of
 * troop, hero, skill and upgrade configs, faction tint colors, and prefabs for the team center and
 * for effects. It has serialized references only and no logic.
 */
using System.Collections.Generic;
using Bomb.Scripts.configs;
using UnityEngine;

[CreateAssetMenu(fileName = "GameConfig", menuName = "Config/GameConfig", order = 0)]
public class GameConfig : ScriptableObject
{
    /// <summary>
    /// The default applies only to a newly created asset; an existing asset keeps the value it was
    /// saved with.
    /// </summary>
    public string ver = "1.0.0";
  
    public List<TroopConfig> TroopsList;
    public List<Color> troopFactionTintColors;

    public List<HeroConfig> HeroesList;

    [Tooltip("队伍中心")]
    public GameObject PrefabTeamCenter;

    [Tooltip("玩家主动释放的 辅助技能")]
    public List<SkillConfig> Skills;

    [Tooltip("研究科技树")]
    public List<UpgradeConfig> Upgrades;

    public GameObject PrefabForReflect;

    public GameObject PrefabForFrozen;
    public GameObject PrefabEffectHeroUpgrade;
    public GameObject PrefabEffectTroopUpgrade;
    public GameObject PrefabEffectStarup;
    public GameObject PrefabEffectItemGot;
    public GameObject PrefabEffectLoopFlow;
    public GameObject PrefabEffectLoopFlowS;
    public GameObject PrefabEffectSkillChosen;
}
