/*
 * Keeps this object on a GameEntity's position and ties any TrailRenderer's emitting to the
 * component's enabled state. Start snaps to the target at once and turns the trail on. OnEnable
 * and OnDisable switch emitting on and off, and Update keeps copying the position every frame
 * while a target is set.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public GameEntity target;

    // Use this for initialization
    void Start()
    {
        if (target != null)
        {
            this.transform.position = target.position.value;
        }
        var trail = GetComponent<TrailRenderer>();
        if(trail != null)
        {
            trail.emitting = true;
        }
    }

    void OnEnable()
    {
        var trail = GetComponent<TrailRenderer>();
        if (trail != null)
        {
            trail.emitting = true;
        }
    }

    void OnDisable()
    {
        var trail = GetComponent<TrailRenderer>();
        if (trail != null)
        {
            trail.emitting = false;
        }
    }

    void Update()
    {
        if (target != null)
        {
            transform.position = target.position.value;
        }
    }
}
