/*
 * When HeroPowerDirty is set, recomputes a hero's totals. It counts the non-dying entities whose
 * MasterId is the hero's id, derives army radius and center from that count through
 * RuleCalculator, and adds each troop's fight power to the hero's own. It writes everything back
 * with ReplaceHero, keeping Courage unchanged, and then clears the flag. HitSystem and
 * DeadTroopRemasterSystem set the flag.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public class HeroPowerValidateSystem : ReactiveSystem<GameEntity>
{
    readonly Contexts _contexts;

    public HeroPowerValidateSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.HeroPowerDirty);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isHeroPowerDirty;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var hero in entities)
        {
            uint fightPower = 1;
            // The Where query is deferred, so it runs once for Count and again for the loop below.
            IEnumerable<GameEntity> teammates = _contexts.game.GetEntitiesWithMasterId(hero.id.value)
                .Where(entity => !entity.isDying);
            int numOfTroops = teammates.Count();
            float armyRadius = RuleCalculator.CalcArmyRadius(numOfTroops);
            Vector3 armyCenter = RuleCalculator.CalcArmyCenterPos(armyRadius);

            //英雄自身战力
            fightPower = FightPowerUtils.CalcHeroFightPower(hero);
            //部队战力
            foreach (GameEntity teammate in teammates)
            {
                fightPower += FightPowerUtils.CalcTroopFightPower(teammate);
            }

            hero.ReplaceHero(fightPower,armyRadius,armyCenter,numOfTroops,hero.hero.Courage);

            hero.isHeroPowerDirty = false;
        }
    }
}
