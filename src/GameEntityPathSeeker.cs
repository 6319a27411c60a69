/*
 * Attaches an IPathSeekerController instance to the entity as its PathSeeker component, with
 * accessors to read, test, add, replace and remove it.
 */
using Entitas.CodeGeneration.Attributes;
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using DefaultNamespace.configs;
using UnityEngine;

public sealed partial class GameEntity {

    public PathSeekerComponent pathSeeker { get { return (PathSeekerComponent)GetComponent(GameComponentsLookup.PathSeeker); } }
    public bool hasPathSeeker { get { return HasComponent(GameComponentsLookup.PathSeeker); } }

    /// <summary>
    /// The controller is stored by reference; the component holds it but does not create, start or
    /// dispose it.
    /// </summary>
    public void AddPathSeeker(Bomb.Scripts.controllers.IPathSeekerController newInstance) {
        var index = GameComponentsLookup.PathSeeker;
        var component = (PathSeekerComponent)CreateComponent(index, typeof(PathSeekerComponent));
        component.instance = newInstance;
        AddComponent(index, component);
    }

    public void ReplacePathSeeker(Bomb.Scripts.controllers.IPathSeekerController newInstance) {
        var index = GameComponentsLookup.PathSeeker;
        var component = (PathSeekerComponent)CreateComponent(index, typeof(PathSeekerComponent));
        component.instance = newInstance;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removing the component only drops the reference; any work the controller owns is not stopped
    /// here.
    /// </summary>
    public void RemovePathSeeker() {
        RemoveComponent(GameComponentsLookup.PathSeeker);
    }
}
