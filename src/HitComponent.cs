/*
 * Holds a hit from CreateHit: damage, receiver id, the caster's master id and the type.
 */
using Entitas;

public class HitComponent : IComponent {
    public float Damage;
    public uint AttackReceiver;
    public uint AttackCasterMaster;
    public HitType Type;
}
