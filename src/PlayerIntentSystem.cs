/*
 * Turns the UI move direction into a target position for the single player-managed entity,
 * offsetting its position by the direction's x on x and y on z. Any non-zero input drops the
 * locked hero and unit, so steering overrides an ongoing fight.
 */
using DG.Tweening;
using Entitas;
using UnityEngine;

public class PlayerIntentSystem : IExecuteSystem
{
    readonly Contexts _contexts;

    public PlayerIntentSystem(Contexts contexts)
    {
        _contexts = contexts;
    }

    public void Execute()
    {
        // GetSingleEntity returns null when no entity is player-managed, so the method exits
        // early.
        var singlePlayer = _contexts.game.GetGroup(GameMatcher.PlayerManaged).GetSingleEntity();
        if (singlePlayer == null)
        {
            return;
        }

        Vector2 intendDirection = UIService.getInstance().playerIntendDirection;
        if (!intendDirection.Equals(Vector2.zero))
        {
            Vector3 moveToPos = singlePlayer.position.value;
            moveToPos.x += intendDirection.x;
            moveToPos.z += intendDirection.y;
            singlePlayer.ReplaceTargetPosition(moveToPos);//用于处理出击中的目标丢失

            if (singlePlayer.hasLockedMasterTarget)
            {
                // The locked unit is removed only inside this branch, that is, when a locked
                // master target was present.
                singlePlayer.RemoveLockedMasterTarget();
                if (singlePlayer.hasLockedTargetUnit)
                {
                    singlePlayer.RemoveLockedTargetUnit();
                }
            }
        }
    }
}
