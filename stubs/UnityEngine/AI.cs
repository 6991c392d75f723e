// A plain stand-in for the Unity engine: an agent walks straight to its destination, with no nav mesh.
using System;

namespace UnityEngine.AI;

public class NavMeshAgent : Component
{
    public float speed = 3.5f;
    public bool autoBraking;
    bool on = true, going, stopped;
    Vector3 target;

    public bool pathPending => false;
    public float remainingDistance => going ? Flat(target - transform.position).magnitude : 0;
    public void Stop() => stopped = true;
    static Vector3 Flat(Vector3 v) => new(v.x, 0, v.z);

    public Vector3 destination
    {
        get => target;
        set
        {
            if (on)
                (target, going) = (value, true);
        }
    }

    // Disabling drops the destination, as Unity drops the path.
    public bool enabled
    {
        get => on;
        set => (on, going) = (value, going && value);
    }

    internal void Walk(float seconds)
    {
        var left = Flat(target - transform.position);
        if (on && going && !stopped)
            transform.position += left * Math.Min(1, speed * seconds / left.magnitude);
    }
}
