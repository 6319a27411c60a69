/*
 * Owns a temporary container for per-level scenery. ClearLevel destroys the old container and
 * creates an empty one parented under this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTerrainController : MonoBehaviour
{
    public List<GameObject> TreePrefabs;


    void Start()
    {
    }

    /**
     * 可以加布景
     */
    private Transform _sceneTempContainer;

    public Transform SceneTempContainer => _sceneTempContainer;

    /// <summary>
    /// After this call _sceneTempContainer is never null. Unity destroys the old object at the end
    /// of the frame, so its children stay visible until then.
    /// </summary>
    public void ClearLevel()
    {
        if (_sceneTempContainer != null)
        {
            Destroy(_sceneTempContainer.gameObject);
            _sceneTempContainer = null;
        }

        if (_sceneTempContainer == null)
        {
            _sceneTempContainer = new GameObject("sceneTempContainer").transform;
            _sceneTempContainer.SetParent(transform);
        }
    }
}
