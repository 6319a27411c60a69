/*
 * Holds base and buffed walk speed, filled from config when a unit spawns.
 */
using Entitas;

public class WalkableComponent : IComponent {
    public float speed;
    public float buffedSpeed; // 无buff时等于 speed
}
