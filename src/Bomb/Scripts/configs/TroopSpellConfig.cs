/*
 * Holds a troop spell as an editor asset: cast windup and duration, cooldown after a successful
 * cast, whether it hits or heals, which buff it casts on friend or foe, and the animation to play.
 * The fields mirror the troop-skill part of SkillConfig.
 */
using UnityEngine;

namespace Bomb.Scripts.configs
{
    [CreateAssetMenu(fileName = "TroopSpell", menuName = "Config/TroopSpell", order = 0)]
    public class TroopSpellConfig : ScriptableObject
    {
        [Tooltip("施法前摇 （包含在施法时长里）")]
        public float spellCastDuration;
        [Tooltip("施法动作时长")]
        public float spellDuration;
        [Tooltip("施法冷却时长，一次成功的施法后，%f秒内不能发动施法")]
        public float spellCd;
        
        [Tooltip("是否造成伤害或加血 ; 如果SkillInfluenceTarget是范围的，则就是范围伤害(箭雨、陨石)或范围治愈")]
        public bool ShouldHit;
        
        public bool ShouldCastBuff;
        
        [Tooltip("释放的buff，如果SkillInfluenceTarget是Unit则直接对单位释放buff，如果对Area则由AreaBuffSystem检测区域施加buff；buff配置本身包含范围控制是单体还是英雄全队")]
        public BuffConfig castBuff;

        [Tooltip("释放的buff针对敌友")]
        public SkillFriendly buffFriendly;

        /// <summary>
        /// Holds an AiAction value cast to int, Attack2 unless set in the asset.
        /// </summary>
        [Tooltip("释放时播放的动作")] public int act = (int) AiAction.Attack2;

        [Tooltip("正数 标准攻击力的x倍 伤害  ；负数 最大生命值的x倍回血")]
        public float HitPercent = 1f;
    }
}
