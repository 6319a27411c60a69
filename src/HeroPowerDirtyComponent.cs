/*
 * Flag that SpawnHero sets on every hero it creates.
 */
using Entitas;

public class HeroPowerDirtyComponent : IComponent {
}
