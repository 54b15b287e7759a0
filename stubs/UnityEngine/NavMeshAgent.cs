// Part of the plain stand-in for the Unity engine (see UnityEngine.cs): its navigation agent.
using System;

namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    public float speed = 3.5f;
    public bool isStopped;
    Vector3? target;

    // An agent with no destination yet stays where it is.
    public Vector3 destination { get => target ?? transform.position; set => target = value; }
    public void SetDestination(Vector3 pos) => target = pos;

    internal void Step()
    {
        if (enabled && !isStopped && target is Vector3 to) {
            float left = Vector3.Distance(transform.position, to), step = speed * Time.deltaTime;
            transform.position += (to - transform.position) * Math.Min(1, step / left);
        }
    }
}
