/*
 * Flag for player-controlled units, which SpawnHero sets on player-faction heroes.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PlayerManagedComponent : IComponent { }
