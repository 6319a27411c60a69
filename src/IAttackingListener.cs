/// <summary>
/// 对攻击状态监听这一桢.
/// </summary>
public interface IAttackingListener {
    /// <summary>
    /// Receives the skill in use, the attack's start timestamp and its current phase.
    /// </summary>
    void OnAttacking(GameEntity entity, Bomb.Scripts.configs.SkillConfig skill, float attackBeginTimestamp, AttackingComponent.AttackPhraseDefines attackPhrase);
}
