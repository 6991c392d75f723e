/*
 * Patrols a NavMeshAgent through points in order, wrapping back to the first. When the agent is
 * within 0.1 of its destination, Update asks for the next point, and NextPointDelay waits a random
 * 1 to 4 seconds with the walk animation off before setting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class Walk : MonoBehaviour
{
    public Transform[] points;
    private NavMeshAgent agent;
    private Animator anim;
    private int destPoint = 0;
    bool changing = false;
    // Use this for initialization
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.autoBraking = true;

        StartCoroutine(NextPointDelay());
    }

    void GotoNextPoint()
    {
        // Update keeps seeing the agent as arrived every frame during the wait, so changing stops
        // extra delays from stacking.
        if (changing)
            return;
        if (points.Length == 0)
            return;

        StartCoroutine(NextPointDelay());

        // Choose the next destination point when the agent gets
        // close to the current one.
    }

    IEnumerator NextPointDelay()
    {
        anim.SetBool("Walk", false);
        changing = true;
        yield return new WaitForSeconds(Random.Range(1f, 4f));

        agent.destination = points[destPoint].position;
        // With three points destPoint goes 0, 1, 2, 0, and so on.
        destPoint = (destPoint + 1) % points.Length;
        changing = false;
        anim.SetBool("Walk", true);
    }

    public void Stop()
    { 
        agent.Stop();
    }
    // Update is called once per frame
    void Update()
    {
        if (!agent.pathPending && agent.remainingDistance < 0.1f)
            GotoNextPoint();
    }

}
