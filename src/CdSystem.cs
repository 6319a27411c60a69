/*
 * Each frame, removes AttackCd from entities whose cooldown has run out, measuring from
 * cdBeginTime with the UI service clock.
 */
using Entitas;

public class CdSystem : IExecuteSystem
{
    private readonly Contexts _contexts;

    public CdSystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    public void Execute()
    {
        var group = _contexts.game.GetGroup(GameMatcher.AttackCd);
        var entities = group.GetEntities();
        var now = UIService.getInstance().time;
        foreach (var entity in entities)
        {
            var attackCd = entity.attackCd;
            var timeDelta = now - attackCd.cdBeginTime;
            // A zero or negative duration clears on the next Execute.
            if (timeDelta >= attackCd.cdDuration)
            {
                // 攻击CD结束
                entity.RemoveAttackCd();
            }
        }
    }
}
