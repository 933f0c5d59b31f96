using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor.Skeleton;

/// <summary>
/// A tutorial checkpoint: a trigger that tells the dispatcher when an actor reaches it.
/// </summary>
[RequireComponent(typeof(Collider))]
public class SyviLiaFtueActorCheckpoint : MonoBehaviour
{
    private static List<SyviLiaFtueActorCheckpoint> _checkpoints = new List<SyviLiaFtueActorCheckpoint>();

    public int index;

    void Awake()
    {
        _checkpoints.Add(this);
    }

    void OnDestroy()
    {
        _checkpoints.Remove(this);
    }

    /// <summary>
    /// Actors are scene roots, so a collider of any of their parts counts.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        var actor = other.transform.root.GetComponent<ZGDfiActor>();
        if (actor != null)
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorReachCheckpoint(actor, index);
        }
    }

    public static SyviLiaFtueActorCheckpoint FindCheckpointByIndex(int index)
    {
        return _checkpoints.FirstOrDefault(xIt => xIt.index == index);
    }
}
