/*
 * Checks the battle's entity rules on a fresh Contexts per test, so no entity or index carries
 * over from one test to the next. A single Recorder serves as every listener and as the view, and
 * asserts read its call list in order. The listener components and GameEventSystems turn component
 * changes into callbacks. The Id, Faction and MasterId indices follow add, replace and remove.
 * DestroySystem unbinds a destroyed entity's view and drops the entity from the indices and the
 * groups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle's ECS rules, through the game's Contexts, generated entity code, indices and systems.
[Collection("game")]
public class EcsTests
{
    /// <summary>
    /// Each callback appends one short string to calls, so a test can assert the exact order and
    /// number of notifications.
    /// </summary>
    class Recorder : IPositionListener, IMovingListener, IHealthListener, IViewController
    {
        public readonly List<string> calls = new List<string>();

        public void OnPosition(GameEntity entity, Vector3 value)
        {
            // Only x is recorded, which is enough to tell positions 1, 2 and 3 apart.
            calls.Add("position " + value.x);
        }

        public void OnMoving(GameEntity entity)
        {
            calls.Add("moving");
        }

        public void OnHealth(GameEntity entity, float value)
        {
            calls.Add("health " + value);
            // A change made while the system runs is handled on its next run.
            if (value == 5)
            {
                // The health test counts on this: the second Execute delivers "health 4", and
                // since 4 causes no further replace, the third Execute delivers nothing.
                entity.ReplaceHealth(4);
            }
        }

        public void BindEntity(Entitas.Entity bindEntity)
        {
        }

        /// <summary>
        /// Unbind is the only view call recorded; the destroy test asserts it.
        /// </summary>
        public void UnbindEntity(bool isImmediately = false)
        {
            calls.Add("unbind");
        }
    }

    [Fact]
    public void PositionAndMovingReachTheirListenersThroughGameEventSystems()
    {
        var contexts = new Contexts();
        var systems = new GameEventSystems(contexts);
        var view = new Recorder();
        var e = contexts.game.CreateEntity();
        // Changes are delivered on Execute with the entity's current value: two replaces before
        // one Execute give a single "position 3", and a second Execute adds nothing.
        e.AddPosition(new Vector3(1, 0, 0));
        e.AddPositionListener(view);
        e.AddMovingListener(view);
        systems.Execute();
        // The moving listener stays silent because isMoving has not been set yet.
        Assert.Equal(new[] { "position 1" }, view.calls);

        e.ReplacePosition(new Vector3(2, 0, 0));
        e.ReplacePosition(new Vector3(3, 0, 0));
        e.isMoving = true;
        systems.Execute();
        systems.Execute();
        // Within one Execute "moving" comes before "position 3".
        Assert.Equal(new[] { "position 1", "moving", "position 3" }, view.calls);

        // Moving set and cleared before the systems run: nothing to tell.
        e.isMoving = false;
        e.isMoving = true;
        e.isMoving = false;
        systems.Execute();
        // The count stays at 3 because the flag ended false, even though it was briefly true.
        Assert.Equal(3, view.calls.Count);
    }

    [Fact]
    public void HealthEventSystemSeesEachReplacedEntityOncePerExecute()
    {
        var contexts = new Contexts();
        // Only HealthEventSystem runs here. The replaces to 7 and then 5 before Execute collapse
        // into one call carrying the current value, 5.
        var system = new HealthEventSystem(contexts);
        var view = new Recorder();
        var e = contexts.game.CreateEntity();
        e.AddHealth(10);
        e.AddHealthListener(view);
        e.ReplaceHealth(7);
        e.ReplaceHealth(5);
        system.Execute();
        Assert.Equal(new[] { "health 5" }, view.calls);
        system.Execute();
        Assert.Equal(new[] { "health 5", "health 4" }, view.calls);
        system.Execute();
        Assert.Equal(2, view.calls.Count);
    }

    [Fact]
    public void IndicesFollowAddReplaceAndRemove()
    {
        var game = new Contexts().game;
        var troop = game.CreateEntity();
        troop.AddId(7);
        troop.AddFaction(1);
        troop.AddMasterId(100);
        // GetEntityWithId returns one entity, while the Faction and MasterId lookups return
        // collections.
        Assert.Same(troop, game.GetEntityWithId(7));
        Assert.Same(troop, game.GetEntitiesWithFaction(1).Single());

        // A troop recruited by another master moves to the new buckets.
        troop.ReplaceMasterId(200);
        troop.ReplaceFaction(2);
        troop.ReplaceId(8);
        // A replace moves the entity out of the old key's bucket, so id 7 finds nothing and
        // faction 1 is empty.
        Assert.Null(game.GetEntityWithId(7));
        Assert.Same(troop, game.GetEntityWithId(8));
        Assert.Empty(game.GetEntitiesWithFaction(1));
        Assert.Empty(game.GetEntitiesWithMasterId(100));
        Assert.Same(troop, game.GetEntitiesWithMasterId(200).Single());

        troop.RemoveFaction();
        Assert.Empty(game.GetEntitiesWithFaction(2));
        var other = game.CreateEntity();
        // troop already holds id 8, so a second entity adding it throws: the Id index allows one
        // entity per key.
        Assert.Throws<Entitas.EntitasException>(() => other.AddId(8));
    }

    [Fact]
    public void DestroySystemUnbindsTheViewAndTheIndicesForgetTheEntity()
    {
        var contexts = new Contexts();
        var destroy = new DestroySystem(contexts);
        var view = new Recorder();
        var troop = contexts.game.CreateEntity();
        troop.AddId(3);
        troop.AddFaction(0);
        troop.AddView(view);
        troop.isDestroyed = true;
        // Setting the flag puts the entity in the Destroyed group at once, before any system runs.
        Assert.Single(contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Destroyed)).GetEntities());

        // One Execute unbinds the view, removes the entity from both indices and the group, and
        // strips its components, as hasId being false shows.
        destroy.Execute();
        Assert.Equal(new[] { "unbind" }, view.calls);
        Assert.Null(contexts.game.GetEntityWithId(3));
        Assert.Empty(contexts.game.GetEntitiesWithFaction(0));
        Assert.Equal(0, contexts.game.GetGroup(GameMatcher.Destroyed).count);
        Assert.False(troop.hasId);
    }
}
