/*
 * Holds the remaining refraction count; CastProjectile adds it only when the count is above zero.
 */
using Entitas;

public class ProjectileRefractComponent : IComponent {
    public int LeftTimes;

}
