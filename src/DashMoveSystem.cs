/*
 * Each frame, moves every non-dying dash entity in a straight line from beginPos to endPos with
 * quadratic ease-out. It snaps the entity to the end and removes the dash once the duration has
 * elapsed.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UIElements.Experimental;

public class DashMoveSystem : IExecuteSystem
{
    private readonly Contexts _contexts;
    private float lastExecuteTime;

    public DashMoveSystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    private static float now;

    public void Execute()
    {
        now = UIService.getInstance().time;
        var entities = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.DashMove).NoneOf(GameMatcher.Dying))
            .GetEntities();
        foreach (var gameEntity in entities)
        {
            CalcSelf(gameEntity);
        }

        lastExecuteTime = now;
    }

    private void CalcSelf(GameEntity gameEntity)
    {
        var end = gameEntity.dashMove.endPos;
        var begin = gameEntity.dashMove.beginPos;
        var vecDiff = end - begin;
        // Progress is the elapsed fraction of the dash. With beginTime 2.0, duration 0.5 and now
        // 2.25 it is 0.5, which OutQuad maps to 0.75, so the unit sits three quarters of the way
        // along.
        var progress = (now - gameEntity.dashMove.beginTime) / gameEntity.dashMove.duration;
        // After the dash the unit is put on the end position and the target position is cleared
        // so normal movement does not pull the unit back.
        if (progress > 1)
        {
            gameEntity.ReplacePosition(end);
            gameEntity.RemoveDashMove();
            if (gameEntity.hasTargetPosition)
            {
                gameEntity.RemoveTargetPosition();
            }
        }
        else
        {
            var newPos = begin + vecDiff * Easing.OutQuad(progress);
            gameEntity.ReplacePosition(newPos);
        }
    }
}
