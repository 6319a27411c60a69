/*
 * Holds the projectile config for units whose config enables projectiles.
 */
using DefaultNamespace.configs;
using Entitas;

public class ProjectileSenderComponent : IComponent {
    public ProjectileConfig projectile;
}
