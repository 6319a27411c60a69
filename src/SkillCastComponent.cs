/*
 * Holds one skill cast: its config, the caster's id, and the hero and locked target ids.
 */
using System;
using Bomb.Scripts.configs;
using DG.Tweening;
using Entitas;
using UnityEngine;
using Object = UnityEngine.Object;

/*
 * 法术执行
 */
public class SkillCastComponent : IComponent
{
    public SkillConfig SkillConfig;
    public uint casterId;

    public uint toHeroId;
    public uint lockedTargetId;
}
