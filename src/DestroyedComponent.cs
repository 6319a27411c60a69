/*
 * Flag component that TroopDie sets together with Dying before the entity is cleared.
 */
using Entitas;

public class DestroyedComponent : IComponent {
}
