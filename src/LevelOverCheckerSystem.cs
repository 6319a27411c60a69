/*
 * Each frame during Battle, until the level has ended, checks the living heroes. With fewer than
 * two left, the player wins only if the last one is player-managed. With more, the player loses
 * once none of them is player-managed.
 */
using UnityEngine;
using Entitas;

public class LevelOverCheckerSystem : IExecuteSystem {
    readonly Contexts _contexts;
    private GameContext _gameCtx;

    public LevelOverCheckerSystem(Contexts contexts){
        _contexts = contexts;
        _gameCtx = contexts.game;
    }

    public void Execute(){
        if (LevelService.getInstance().IsLevelOver)
            return;
        if (_gameCtx.battlefieldState.value != BattlefieldStateComponent.States.Battle)
            return;

        //油腻的判断 当前战斗中你还能活着吗
        var heroGroup = _gameCtx.GetGroup(GameMatcher.AllOf(GameMatcher.Hero).NoneOf(GameMatcher.Dying));
        // Zero heroes makes GetSingleEntity return null, which counts as a loss. With one hero,
        // the result depends on isPlayerManaged.
        if (heroGroup.count < 2)
        {
            var lastHero = heroGroup.GetSingleEntity();
            LevelOver(lastHero != null && lastHero.isPlayerManaged);
            return;
        }

        // Stays true only when no living hero is player managed, which means the player has lost.
        bool playerDead = true;
        foreach (var hero in heroGroup)
        {
            if (hero.isPlayerManaged)
            {
                //玩家尚存活
                playerDead = false;
            }
        }

        if (playerDead)
        {
            //玩家已死
            LevelOver(false);
        }
    }

    private void LevelOver(bool isWin)
    {
        utils.Loom.InvokeMain(()=>{
            LevelService.getInstance().LevelOver(isWin);
        });
        // Set at once on this thread, so the next frames stop at the first check without waiting
        // for the queued callback.
        LevelService.getInstance().IsLevelOver=true;
    }
}
