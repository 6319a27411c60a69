/*
 * Reactively creates a view for each entity that gains a ViewPrefab without already having a View.
 * The view kind passed to ViewService.CreateView is chosen by which components the entity has.
 */
using System.Collections.Generic;
using Entitas;

public class CreateViewSystem : ReactiveSystem<GameEntity>
{
    private readonly Contexts _contexts;
    private readonly ViewService _viewService;

    public CreateViewSystem(Contexts contexts)
        : base(contexts.game)
    {
        _contexts = contexts;
        _viewService = ViewService.getInstance();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.ViewPrefab).NoneOf(GameMatcher.View));
    }

    protected override bool Filter(GameEntity entity)
    {
        // Checked again because an entity can gain a View or lose its ViewPrefab between
        // collection and Execute.
        return entity.hasViewPrefab && !entity.hasView;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            // Health takes precedence, then Projectile, then TeamCenter; entities with none of
            // these get no view.
            if (entity.hasHealth)
            {
                entity.AddView(_viewService.CreateView(_contexts, entity, 1));
            }
            else if (entity.hasProjectile)
            {
                entity.AddView(_viewService.CreateView(_contexts, entity, 2));
            }
            else if (entity.hasTeamCenter)
            {
                entity.AddView(_viewService.CreateView(_contexts, entity, 3));
            }
        }
    }
}
