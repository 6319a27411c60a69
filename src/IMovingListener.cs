/// <summary>
/// Callback taking the GameEntity that is moving.
/// </summary>
public interface IMovingListener {
    void OnMoving(GameEntity entity);
}
