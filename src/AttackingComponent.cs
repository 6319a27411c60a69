/*
 * Holds an attack in progress: its skill, its start time and its phase from Begin to ENDING. Self
 * events fire when it changes, and TroopDie removes it.
 */
using Bomb.Scripts.configs;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class AttackingComponent : IComponent {
    public SkillConfig Skill;
    public float AttackBeginTimestamp;
    public AttackPhraseDefines AttackPhrase;

    public enum AttackPhraseDefines {
        Begin,
        Casting,
        DealingAttack,
        PostAttacking,
        ENDING,
    }
}
