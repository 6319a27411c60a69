/// <summary>
/// Callback receiving a GameEntity with a maximum health value and its buffed value.
/// </summary>
public interface IHealthMaxListener {
    void OnHealthMax(GameEntity entity, float value, float buffedValue);
}
