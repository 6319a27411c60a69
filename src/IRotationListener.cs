/// <summary>
/// Callback receiving a GameEntity and its rotation as a Quaternion.
/// </summary>
public interface IRotationListener {
    void OnRotation(GameEntity entity, UnityEngine.Quaternion value);
}
