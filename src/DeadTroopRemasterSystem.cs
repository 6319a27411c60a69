/*
 * Handles a request to pass a dead hero's fallen troops on to another hero. Each request entity
 * names the dead hero (from) and the heir (to). Every dead-troop marker recorded under the from id
 * is respawned as a live troop in the heir's faction, and the heir's power is flagged for
 * recomputation. The request and all its markers are destroyed even when the heir no longer
 * exists. When the heir is the player's hero and Inteligence is low, ExtraSpawnForNewbe adds more
 * troops copied from the same markers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Entitas;

public class DeadTroopRemasterSystem : ReactiveSystem<GameEntity>
{
    readonly Contexts _contexts;

    public DeadTroopRemasterSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.DeadTroopRemaster);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasDeadTroopRemaster;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            uint fromMasterId = e.deadTroopRemaster.FromMasterId;
            uint toMasterId = e.deadTroopRemaster.ToMasterId;

            // ToList takes a snapshot of the markers before anything is destroyed, so both loops
            // below work on the same fixed set.
            List<GameEntity> deadTroops = _contexts.game.GetEntitiesWithDeadTroop(fromMasterId).ToList();
            GameEntity inheritHero = _contexts.game.GetEntityWithId(toMasterId);

            // When the heir is gone, nothing respawns, but the markers are still destroyed below,
            // so those troops are lost.
            if (inheritHero == null)
            {
                Debug.Log("DeadTroopRemasterSystem/38!继承者也死了!");
            }
            else
            {
                foreach (var deadTroop in deadTroops)
                {
                    Vector3 respawnPosition = deadTroop.deadTroop.RespawnPosition;
                    // A respawn point inside the mist has its x and z moved to the map center,
                    // while its y is kept.
                    if (LevelService.getInstance().IsInMist(respawnPosition))
                    {
                        respawnPosition.x = ConfigService.MAP_CENTER_X;
                        respawnPosition.z = ConfigService.MAP_CENTER_Z;
                    }
                    GameEntity newTroop = DotsUtils.SpawnTroop(deadTroop.deadTroop.TroopConfig, respawnPosition, inheritHero.faction.value, toMasterId);
                    LevelService.getInstance().AddScoreWhenEatTroop(newTroop);
                }
                // Runs after the normal respawns, so the faction counts it reads already include
                // the troops just spawned.
                ExtraSpawnForNewbe(toMasterId, deadTroops);
                // Lets HeroPowerValidateSystem recount the heir's troops and fight power.
                inheritHero.isHeroPowerDirty = true;
            }

            e.Destroy();
            foreach (var deadTroop in deadTroops)
            {
                deadTroop.Destroy();
            }
        }
    }

    /// <summary>
    /// Extra troops spawn only when the heir is the player's hero, Inteligence is at most 0.5, and
    /// at least one marker exists; that last check keeps the modulo below from dividing by zero. At
    /// Inteligence 0.1 or less, spawnNum is the largest faction count. Otherwise it is that maximum
    /// minus the player's count plus one: for example, 20 − 15 + 1 = 6. If the result is zero or
    /// less, the loop spawns nothing.
    /// </summary>
    private void ExtraSpawnForNewbe(uint toMasterId, List<GameEntity> deadTroops)
    {
        if (toMasterId == PlayerModel.getInstance().playerHeroId && HeroFindTargetSystem.Inteligence<=0.5f && deadTroops.Count > 0)
        {
            int otherHeroMaxTroopNum = 0;
            // Counts the entities in each of factions 1 through 12 and keeps the largest count.
            for (int i = 1; i <= 12; i++)
            {
                int curTroopNum = _contexts.game.GetEntitiesWithFaction(i).Count;
                if (curTroopNum>otherHeroMaxTroopNum)
                {
                    otherHeroMaxTroopNum = curTroopNum;
                }
            }
            int spawnNum = 1;
            if (HeroFindTargetSystem.Inteligence <= 0.1f)
            {
                spawnNum = otherHeroMaxTroopNum;
            }
            else
            {
                int playerTroopNum = _contexts.game.GetEntitiesWithFaction(PlayerModel.FactionPlayer).Count;
                spawnNum = otherHeroMaxTroopNum - playerTroopNum+1;
            }
            int deadTroopsCount = deadTroops.Count;
            for (int i = 0; i < spawnNum; i++)
            {
                // The index wraps with a modulo. For example, 3 markers and 7 spawns use markers
                // 0, 1, 2, 0, 1, 2, 0.
                GameEntity deadTroop = deadTroops[i%deadTroopsCount];
                Vector3 respawnPosition = deadTroop.deadTroop.RespawnPosition;
                if (LevelService.getInstance().IsInMist(respawnPosition))
                {
                    respawnPosition.x = ConfigService.MAP_CENTER_X;
                    respawnPosition.z = ConfigService.MAP_CENTER_Z;
                }
                // Spawned into PlayerModel.FactionPlayer rather than the heir's faction value, and
                // owned by the heir's id.
                GameEntity newTroop = DotsUtils.SpawnTroop(deadTroop.deadTroop.TroopConfig, respawnPosition, PlayerModel.FactionPlayer, toMasterId);
                LevelService.getInstance().AddScoreWhenEatTroop(newTroop);
            }
        }
    }
}
