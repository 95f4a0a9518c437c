/*
 * Walks a NavMeshAgent through the checkpoints array, either in order or at random. It pauses for
 * each checkpoint's CheckpointInfo waitTime and switches between that checkpoint's idle and moving
 * animations. targetPoint is the checkpoint being walked to, and destPoint is the one that comes
 * after it. When the target checkpoint has fadeGhost set, the object fades its own material copy
 * to transparent over 6 seconds while still walking, turns off its particles and destroys itself 3
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MoveDestination : MonoBehaviour
{
    public Transform[] checkpoints;
    public int destPoint;
    int targetPoint;
    public float breakTime;
    public GameObject animatorObject;
    public float rotSpeed = 10;
    public bool dirNegated;
    bool fading;
    Material shadowMaterial;
    public GameObject materialObject;
    public bool randomizeCheckpoints;
    bool onBreak;
    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // Seeds Unity's shared random generator from the current millisecond, a value from 0 to
        // 999.
        Random.InitState(System.DateTime.Now.Millisecond);

        if (randomizeCheckpoints)
        {
            destPoint = Random.Range(0, checkpoints.Length);
        }

        GoToNextPoint();
        breakTime = checkpoints[targetPoint].GetComponent<CheckpointInfo>().waitTime;
    }

    void Update()
    {
        // Counts as arrived once the agent has a path and is within 0.5 units. onBreak keeps a
        // second break from starting while the agent waits.
        if (!onBreak && agent.hasPath && agent.remainingDistance <= 0.5f)
        {
            if (checkpoints[targetPoint].GetComponent<CheckpointInfo>().waitTime > 0)
            {
                agent.isStopped = true;
                onBreak = true;
                // Re-read on every arrival, so the break always lasts as long as the checkpoint
                // just reached says.
                breakTime = checkpoints[targetPoint].GetComponent<CheckpointInfo>().waitTime;

                setIdleAnimation();

                StartCoroutine(TakeBreak());
            }
            else
            {
                GoToNextPoint();
            }
        }

        // Turns toward the destination. dirNegated flips the facing for models that point
        // backwards. Slerp closes rotSpeed × deltaTime of the gap each frame, which is about 17%
        // at rotSpeed 10 and 60 fps.
        Vector3 dir = (agent.destination - transform.position).normalized;
        if (dirNegated)
        {
            dir = -dir;
        }

        if (dir != Vector3.zero)
        {
            Quaternion lookRot = Quaternion.LookRotation(dir);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * rotSpeed);
        }

        // Tests the checkpoint being walked to, so the fade starts as soon as such a checkpoint
        // becomes the target, not on arrival. fading makes it start only once.
        if (!fading && !onBreak && checkpoints[targetPoint].GetComponent<CheckpointInfo>().fadeGhost)
        {
            fading = true;
            // The renderer is given its own material copy, so the alpha changes apply only to this
            // object.
            shadowMaterial = Instantiate(materialObject.GetComponent<Renderer>().material);
            materialObject.GetComponent<Renderer>().material = shadowMaterial;
            StartCoroutine(fadeGhost(6));
        }
    }

    void GoToNextPoint()
    {
        if (checkpoints.Length == 0)
        {
            return;
        }

        // destPoint advances after the destination is set, so it names the checkpoint after the
        // current target, targetPoint.
        targetPoint = destPoint;
        agent.destination = checkpoints[destPoint].position;

        if (!randomizeCheckpoints)
        {
            // With 3 checkpoints and destPoint 2, the target becomes 2 and destPoint wraps to 0.
            // The random branch may pick the same checkpoint again.
            destPoint = (destPoint + 1) % checkpoints.Length;
        }
        else
        {
            destPoint = Random.Range(0, checkpoints.Length);
        }
    }

    IEnumerator TakeBreak()
    {
        yield return new WaitForSeconds(breakTime);
        agent.isStopped = false;
        GoToNextPoint();
        // onBreak is cleared only after a new destination is set, so the arrival test does not
        // fire on the old path.
        onBreak = false;

        //Also switch their movement animations right now
        setDynamicAnimation();
    }
    void setIdleAnimation()
    {
        animatorObject.GetComponent<AnimationManager>().switchAnimation(checkpoints[targetPoint].GetComponent<CheckpointInfo>().idleAnimationToPlay);
    }
    void setDynamicAnimation()
    {
        animatorObject.GetComponent<AnimationManager>().switchAnimation(checkpoints[targetPoint].GetComponent<CheckpointInfo>().animationToPlay);
    }
    public IEnumerator fadeGhost(float fadeTime)
    {
        float t = fadeTime;

        while (t > 0)
        {
            Color c = shadowMaterial.color;
            // Alpha falls linearly from 1 toward 0. With fadeTime 6 it is 0.5 after 3 seconds. It
            // is then set to exactly 0 after the loop.
            c.a = t / fadeTime;
            shadowMaterial.color = c;
            t -= Time.deltaTime;
            yield return null;
        }
        
        Color d = shadowMaterial.color;
        d.a = 0;
        shadowMaterial.color = d;

        ParticleSystem pSystem = transform.Find("Particle System").GetComponent<ParticleSystem>();
        if (pSystem)
        {
            var em = pSystem.emission;
            em.enabled = false;
        }

        StartCoroutine(destroyGhost());
    }

    public IEnumerator destroyGhost()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
