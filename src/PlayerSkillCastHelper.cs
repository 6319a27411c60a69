/*
 * Fires skill casts for a player. CastPlayerSkill scans the skill list in order and picks the
 * first skill whose trigger matches the moment and whose cooldown has run out. It hands that skill
 * to Cast, which records the cast as a new game entity and restarts the skill's cooldown.
 */
using System.Collections.Generic;
using Bomb.Scripts.configs;
using UnityEngine;

public static class PlayerSkillCastHelper
{
	public enum PlayerSkillTrigertime
	{
		NONE,
		WhenAttack,
		WhenLocked,
		WhenRun,
		WhenPursuit
	}
	public static void CastPlayerSkill(List<SpellCasterVO> playerSkills, PlayerSkillTrigertime time, uint casterId)
	{
		var timeCurr = UIService.getInstance().time;
		foreach (var skillVo in playerSkills)
		{
			var skill = skillVo.SpellConfig;
			// aiCastASAP matches every trigger moment, including NONE.
			if (skill.aiCastASAP ||
			    (time == PlayerSkillTrigertime.WhenAttack && skill.aiCastWhenAttack) ||
			    (time == PlayerSkillTrigertime.WhenRun && skill.aiCastWhenRun) ||
			    (time == PlayerSkillTrigertime.WhenLocked && skill.aiCastWhenLocked) ||
			    (time == PlayerSkillTrigertime.WhenPursuit && skill.aiCastWhenPursuit))
			{
				// A skill is ready once the elapsed time reaches its duration: a skill begun at 5
				// with a duration of 7 can be cast from 12. The break allows at most one cast per
				// call.
				if (timeCurr - skillVo.cdBeginTime >= skillVo.SpellConfig.cdDuration)
				{
					Cast(skillVo, casterId);
					break;
				}
			}
		}
	}

	public static void Cast(SpellCasterVO spellCasterVO, uint casterId)
	{
		var skillConfig = spellCasterVO.SpellConfig;

		var timeCurr = UIService.getInstance().time;
		
		var skillEvent = Contexts.sharedInstance.game.CreateEntity();
		skillEvent.AddSkillCast(skillConfig, casterId, 0, 0);
		
		spellCasterVO.cdBeginTime = timeCurr;
	}
}
