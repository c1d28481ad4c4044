/*
 * Makes the object wander: on start it finds its nav agent and the animation on the child model,
 * picks a destination and plays the walk clip. Each frame it plays idle or walk by speed, and
 * picks a new destination once the path is gone or nearly reached.
 */
using UnityEngine;
using UnityEngine.AI;

public class Walker : MonoBehaviour
{
    private NavMeshAgent agent;
    private Transform model;
    private Animation modelAnimation;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        model = transform.Find("Constructor");
        modelAnimation = model.GetComponent<Animation>();
        SetRandomDestination();
        modelAnimation.Play("walk");
    }

    private void SetRandomDestination()
    {
        // If all 64 raycasts miss, the destination is left unchanged.
        int attempts = 64;
        do
        {
            float randomX = transform.position.x + Random.Range(-32f, 32f);
            float randomZ = transform.position.z + Random.Range(-32f, 32f);
            // An object at x=90 drawing +20 samples x=100.
            float clampedX = Mathf.Clamp(randomX, -100f, 100f);
            randomZ = Mathf.Clamp(randomZ, -100f, 100f);
            RaycastHit hit;
            // Casting down 20 units from y=16 hits only ground between y=16 and y=-4.
            if (Physics.Raycast(new Vector3(clampedX, 16f, randomZ), Vector3.down, out hit, 20f))
            {
                Vector3 destination = hit.point;
                agent.SetDestination(destination);
                return;
            }
            attempts--;
        }
        while (attempts > 0);
    }

    private void Update()
    {
        if (agent.velocity.magnitude < 0.1f)
        {
            modelAnimation.Play("idle");
        }
        else
        {
            modelAnimation.Play("walk");
        }
        if (!agent.hasPath || agent.remainingDistance < 0.1f)
        {
            SetRandomDestination();
        }
    }
}
