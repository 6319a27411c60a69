/// <summary>
/// Callback receiving a GameEntity and its faction value as an int.
/// </summary>
public interface IFactionListener {
    void OnFaction(GameEntity entity, int value);
}
