/*
 * Once per second of UIService time, damages every living hero standing in the mist and advances
 * the mist shrink. A hero with troops has its first troop hit for that troop's full buffed max
 * health; a hero without troops takes 10% of its own max. Reset must run at battle start to set
 * battleBeginTime and zero the throttle.
 */
using System.Linq;
using Entitas;

public class MistShrinkSystem : IExecuteSystem
{
    readonly Contexts _contexts;
    private readonly GameContext _game;
    private static float lastCheckTime = 0;
    private static float battleBeginTime;

    public MistShrinkSystem(Contexts contexts)
    {
        _contexts = contexts;
        _game = contexts.game;
    }

    public static void Reset()
    {
        lastCheckTime = 0;
        battleBeginTime = UIService.getInstance().time;
    }
    public void Execute()
    {
        float now = UIService.getInstance().time;
        // lastCheckTime is static and is 0 after Reset, so the first check runs as soon as the
        // time reaches 1.
        if (now - lastCheckTime >= 1)
        {
            LevelService levelService = LevelService.getInstance();
            //扣除迷雾伤害
            var livingHeroes = _game.GetGroup(GameMatcher.AllOf(GameMatcher.Hero).NoneOf(GameMatcher.Dying));
            foreach (var hero in livingHeroes.GetEntities())
            {
                if (levelService.IsInMist(hero.position.value))
                {
                    var teammates = _game.GetEntitiesWithMasterId(hero.id.value).ToList();
                    if (teammates.Count > 0)
                    {
                        // Master id 0 makes HitSystem treat a resulting death as a system kill
                        // with no remaster.
                        DotsUtils.CreateHit( teammates[0].healthMax.buffedValue, teammates[0].id.value, 0, HitType.Normal);
                    }
                    else
                    {
                        DotsUtils.CreateHit(hero.healthMax.buffedValue * 0.1f, hero.id.value, 0, HitType.Normal);
                    }
                }
            }
            //收缩迷雾
            var newCsv = LevelService.getInstance().curCsvMap;
            // For example, begin 10, delay 30, duration 60, now 70: elapsed is 30 and progress is
            // 0.5. Before the delay passes, elapsed is negative and nothing updates. Progress is
            // not clamped here.
            float elapsedTime = now - battleBeginTime - newCsv.mistShrinkDelay;
            if (elapsedTime >= 0)
            {
                float progress = elapsedTime / newCsv.mistShrinkDuration;
                LevelService.getInstance().SetShrinkProgress(progress);
                HeroFindTargetSystem.InteligencePhrase = progress;
            }

            lastCheckTime = now;
        }
    }

}
