/*
 * Holds the prefab used for the entity's view.
 */
using Entitas;
using UnityEngine;

public class ViewPrefabComponent : IComponent {
    public GameObject prefab;
}
