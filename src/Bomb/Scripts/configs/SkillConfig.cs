/*
 * Describes one skill as an editor asset. It sets how a target unit or position is picked, what
 * the skill affects, and its outcomes: hit or heal, instant kill, buff, summon portal, or caster
 * and receiver dash. It also holds the area shape, cooldown, cast timing, projectile, sounds and
 * the AI casting conditions. Systems that run skills read these fields, and the class itself holds
 * only two small queries.
 */
using System.Collections.Generic;
using DefaultNamespace.configs;
using UnityEngine;

namespace Bomb.Scripts.configs
{
    [CreateAssetMenu(fileName = "Skill", menuName = "Config/Skill", order = 0)]
    public class SkillConfig : ScriptableObject
    {
        public string Name;

        [Tooltip("自动选择目标的方式  瞄准xx单位")]
        public SkillChooseTarget ChooseTarget;
        [Tooltip("自动选择目标的方式  瞄准xx位置")]
        public SkillChoosePos ChoosePos;
        
        [Tooltip("作用目标 对[单位 | 地面]释放")]
        public SkillInfluenceTarget InfluenceTarget;
        
        [Tooltip("是否造成伤害或加血 ; 如果SkillInfluenceTarget是范围的，则就是范围伤害(箭雨、陨石)或范围治愈")]
        public bool ShouldHit;
        
        [Tooltip("攻击伤害类型")]
        public HitType hitType;
        
        [Tooltip("正数 标准攻击力的x倍 伤害  ；负数 最大生命值的x倍回血")]
        public float HitPercent = 1f;
        
        [Tooltip("是否直接秒杀作用目标")]
        public bool ShouldKill;
        
        [Tooltip("秒杀数量")]
        public int KillNum = 1;

        public float KillRange = 100f;

        public bool ShouldCastBuff;
        
        [Tooltip("释放的buff，如果SkillInfluenceTarget是Unit则直接对单位释放buff，如果对Area则由AreaBuffSystem检测区域施加buff；buff配置本身包含范围控制是单体还是英雄全队")]
        public BuffConfig castBuff;

        [Tooltip("释放的buff针对敌友，仅在InfluenceTarget标记一个范围的目标时有意义")]
        public SkillFriendly buffFriendly;

        
        [Tooltip("是否释放召唤阵")]
        public bool ShouldCastSummonPortal;
        
        [Tooltip("单词召唤个数")]
        public int SummonNum = 1;

        
        
        public List<GameObject> EffectPrefabList;

        /// <summary>
        /// Radius of the affected ground area; shouldScaleEffectRadius decides whether the effect
        /// is scaled to match it.
        /// </summary>
        public float areaRadius = 15;
        
        [Tooltip("当形状有直线距离时填写距离 若为lineArea，则必填")]
        public float lineRange = 8;
        
        public float areaBuffDuration;
        public float tickInterval;

        [Tooltip("是否程序控制缩放特效到地面半径 如果美术做好的就不要勾选")]
        public bool shouldScaleEffectRadius;

        [Tooltip("发起者是否产生位移(若InFront，则向前方位移lineRange)")]
        public bool shouldCasterDashMove;
        
        [Tooltip("被覆盖者是否产生位移(若lineArea，则已向两侧，若circleArea则移向四周)")]
        public bool shouldReceiverDashMove;
        
        [Tooltip("冷却时长")]
        public float cdDuration = 1;
        
        [Tooltip("部队技能-施法前摇 （包含在施法时长里）")]
        public float spellCastDuration;
        [Tooltip("部队技能-施法动作时长")]
        public float spellDuration;
        [Tooltip("部队技能-覆盖飞弹")]
        public ProjectileConfig projectile;
        /// <summary>
        /// Holds an AiAction value cast to int, Attack2 unless the asset sets another.
        /// </summary>
        [Tooltip("部队技能-释放时播放的动作")]
        public int act = (int) AiAction.Attack2;
        [Tooltip("该技能需要的品质")]
        public byte RequireStar;
        
        [Tooltip("持有此技能立即获得全队被动增益加成")]
        public LifeAbilityConfig LifeAbility;
        
        /// <summary>
        /// Hidden from the inspector, so it stays 0 unless code assigns it.
        /// </summary>
        [HideInInspector]
        public int skillIndex = 0;

        /// <summary>
        /// Only a skill whose target choice is SelfCaster may be cast when no target is found.
        /// </summary>
        public bool IsAllowNoTarget()
        {
            return ChooseTarget == SkillChooseTarget.SelfCaster;
        }

        /// <summary>
        /// True whenever a LifeAbility asset is assigned, whatever the other fields hold.
        /// </summary>
        public bool IsOnlyLifeAbility => LifeAbility != null;
        [Tooltip("ai锁定敌人时释放 仅用于辅助技能")]
        public bool aiCastWhenLocked;
        [Tooltip("ai奔跑时释放 仅用于辅助技能")]
        public bool aiCastWhenRun;
        [Tooltip("ai追击敌人释放 仅用于辅助技能")]
        public bool aiCastWhenPursuit;
        [Tooltip("ai尽可能多释放 仅用于辅助技能")]
        public bool aiCastASAP;
        [Tooltip("ai攻击时释放 仅用于辅助技能")]
        public bool aiCastWhenAttack = true;
        [Tooltip("每次触发时候的音效")] public string tickSfx;
        [Tooltip("释放时候的音效")] 
        public string castSfx;
    }
}
