/*
 * Holds when a back-swing cooldown began and how long it lasts.
 */
using Entitas;

public class AttackBackSwingComponent : IComponent {
    public float cdBeginTime;
    public float cdDuration;
}
