/*
 * SpellCasterVO pairs a skill with its cooldown start, which defaults to -999. The component holds
 * the filtered spell list and hit damage.
 */
using System.Collections.Generic;
using Bomb.Scripts.configs;
using Entitas;
using UnityEngine;

public class SpellCasterVO {
    public SkillConfig SpellConfig;
    public float cdBeginTime = -999;
}

public class SpellCasterComponent : IComponent {
    public List<SpellCasterVO> spellList;
    public float HitDamage;
}
