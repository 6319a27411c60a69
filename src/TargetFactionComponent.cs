/*
 * Holds the faction a projectile is aimed at, set by CastProjectile.
 */
using Entitas;

public class TargetFactionComponent : IComponent {
    public int value;
}
