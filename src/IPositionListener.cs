/// <summary>
/// Callback receiving a GameEntity and its position as a Vector3.
/// </summary>
public interface IPositionListener {
    void OnPosition(GameEntity entity, UnityEngine.Vector3 value);
}
