/*
 * Removes entities flagged Destroyed. If an entity has a view, the view is unbound and any
 * ViewPrefab component is removed first; then the entity is destroyed.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class DestroySystem : ReactiveSystem<GameEntity>
{
    readonly Contexts _contexts;

    public DestroySystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Destroyed));
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isDestroyed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            if (e.hasView)
            {
                // Unbinding happens before Destroy, so the view is detached while the entity still
                // has its components.
                e.view.value.UnbindEntity(false);
                if (e.hasViewPrefab)
                {
                    e.RemoveViewPrefab();
                }
            }

            e.Destroy();
        }
    }
}
