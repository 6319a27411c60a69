/// <summary>
/// Callback taking the GameEntity that is idle.
/// </summary>
public interface IIdleListener {
    void OnIdle(GameEntity entity);
}
