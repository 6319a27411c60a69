/// <summary>
/// Callback taking the GameEntity that is dying.
/// </summary>
public interface IDyingListener {
    void OnDying(GameEntity entity);
}
