/*
 * Each frame, moves neutral troops under living heroes. For every hero not marked Dying, each
 * non-destroyed neutral troop within the hero's ArmyRadius of its faction's team center is passed
 * to DotsUtils.TroopChangeMaster and scored through LevelService. Distance is measured from the
 * team center, not from the hero.
 */
using System.Linq;
using Entitas;

public class AbsorbSystem : IExecuteSystem
{
    private readonly Contexts _contexts;
    private readonly GameContext _game;

    public AbsorbSystem(Contexts contexts)
    {
        _contexts = contexts;
        _game = contexts.game;
    }

    public void Execute()
    {
        // 取出场上所有非死亡英雄
        var livingHeroes = _contexts.game.GetGroup(
            GameMatcher.AllOf(GameMatcher.Hero).NoneOf(GameMatcher.Dying)).GetEntities();
        // 取出场上所有野兵
        var wildTroops = _contexts.game.GetEntitiesWithFaction(FactionDefines.NEUTRAL).ToList();
        var levelSer = LevelService.getInstance();
        // 遍历英雄，判断是否吸收野兵
        foreach (var heroEntity in livingHeroes)
        {
            var teamCenter = _game.GetEntityWithTeamCenter(heroEntity.faction.value);
            var eatenSomething = false;
            var center = teamCenter.position.value;
            var armyRadius = heroEntity.hero.ArmyRadius;
            foreach (var wild in wildTroops)
            {
                if (wild.isDestroyed)
                {
                    continue;
                }

                // Checked again for each hero because the troop list is built once before the hero
                // loop. An earlier hero's absorption in this same pass may have changed a troop's
                // faction.
                if (wild.faction.value != FactionDefines.NEUTRAL)
                {
                    continue;
                }

                var checkDist = (wild.position.value - center).magnitude;
                // The test is inclusive. With the center at (0,0,0), a troop at (3,0,4) and a
                // radius of 5, the distance is 5, so the troop is taken.
                if (checkDist <= armyRadius)
                {
                    DotsUtils.TroopChangeMaster(wild, heroEntity);
                    levelSer.AddScoreWhenEatTroop(wild);
                    eatenSomething = true;
                    if (heroEntity.isPlayerManaged)
                        SfxService.RecruitSfx(center);
                }
            }

            if (eatenSomething)
            {
                // Set once after the troop loop, so several absorptions in one frame raise a
                // single flag.
                heroEntity.isHeroPowerDirty = true;
            }
        }
    }
}
