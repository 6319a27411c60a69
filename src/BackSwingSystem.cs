/*
 * Each frame, removes AttackBackSwing from entities once the time since its cdBeginTime reaches
 * cdDuration.
 */
using Entitas;

public class BackSwingSystem : IExecuteSystem
{
    private readonly Contexts _contexts;

    public BackSwingSystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    public void Execute()
    {
        var group = _contexts.game.GetGroup(GameMatcher.AttackBackSwing);
        var entities = group.GetEntities();
        var now = UIService.getInstance().time;
        foreach (var entity in entities)
        {
            var backSwing = entity.attackBackSwing;
            var timeDelta = now - backSwing.cdBeginTime;
            // The test is inclusive: a back swing begun at 10.0 with duration 0.4 is removed on
            // the first frame at time 10.4 or later.
            if (timeDelta >= backSwing.cdDuration)
            {
                // 后摇结束
                entity.RemoveAttackBackSwing();
            }
        }
    }
}
