/*
 * Runs actions queued with Enqueue in a LateUpdate. Update moves the whole pending queue into
 * batch, and LateUpdate drains it. Actions queued before this component's Update run the same
 * frame; later ones wait a frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextFrameController : MonoBehaviour
{
    public static NextFrameController active;

    private Queue<System.Action> queue = new Queue<System.Action>();
    private Queue<System.Action> batch = new Queue<System.Action>();

    public NextFrameController()
    {
        // Set in the constructor, so it is ready as soon as AddComponent returns; the last
        // instance created wins.
        active = this;
    }

    public void Enqueue(System.Action action)
    {
        queue.Enqueue(action);
    }

    private void Update()
    {
        if (queue.Count > 0)
        {
            // The queue is swapped out, not copied, so actions enqueued while batch drains go into
            // the new queue for the next frame.
            batch = queue;
            queue = new Queue<System.Action>();
        }
    }

    private void LateUpdate()
    {
        if (batch != null)
        {
            while (batch.Count > 0)
            {
                batch.Dequeue().Invoke();
            }
        }
    }
}
