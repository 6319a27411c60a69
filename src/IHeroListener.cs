/// <summary>
/// Callback with a hero entity's fight power, army radius and centre, troop count and courage.
/// </summary>
public interface IHeroListener {
    void OnHero(GameEntity entity, uint fightPower, float armyRadius, UnityEngine.Vector3 armyCenterPos, int numTroops, float courage);
}
