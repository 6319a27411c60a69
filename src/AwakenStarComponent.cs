/*
 * Holds a troop's star level, which SpawnTroop reads from the master's match data.
 */
using Entitas;

public class AwakenStarComponent : IComponent {
    public byte Star;
}
