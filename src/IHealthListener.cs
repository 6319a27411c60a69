/// <summary>
/// Callback receiving a GameEntity and its health as a float.
/// </summary>
public interface IHealthListener {
    void OnHealth(GameEntity entity, float value);
}
