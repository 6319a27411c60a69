/*
 * Records that a dead troop is handed from one master id to another.
 */
using Entitas;

public class DeadTroopRemasterComponent : IComponent {
    public uint FromMasterId;

    public uint ToMasterId;
}
