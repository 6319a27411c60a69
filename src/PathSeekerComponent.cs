/*
 * Holds the path-seeking controller instance attached to an entity.
 */
using Bomb.Scripts.controllers;
using Entitas;

public class PathSeekerComponent : IComponent {
    public IPathSeekerController instance;
}
