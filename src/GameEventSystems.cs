/// <summary>
/// Groups the game event systems into one Feature; Add registers them in this order, so in each run
/// attacking listeners are called first and rotation listeners last.
/// </summary>
public sealed class GameEventSystems : Feature {

    public GameEventSystems(Contexts contexts) {
        Add(new AttackingEventSystem(contexts));
        Add(new DyingEventSystem(contexts));
        Add(new FactionEventSystem(contexts));
        Add(new HealthEventSystem(contexts));
        Add(new HealthMaxEventSystem(contexts));
        Add(new HeroEventSystem(contexts));
        Add(new IdleEventSystem(contexts));
        Add(new MovingEventSystem(contexts));
        Add(new PositionEventSystem(contexts));
        Add(new RotationEventSystem(contexts));
    }
}
