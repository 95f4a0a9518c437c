/*
 * Walks rootLoc through the checkpoints list in order. Each frame it turns rootLoc toward the
 * current target and drives animatorObject's AnimationManager from that target's CheckpointInfo;
 * the code here turns rootLoc but never moves it. Within 1.2 units, DoCheckpointEvent plays the
 * idle animation and pauses for waitTime while waiting blocks steering. It then advances to the
 * next entry, wrapping to the first after the last. A checkpoint with nextCheckpoint false leaves
 * waiting set, so the walk ends there. The first target with fadeGhost set starts a six-second
 * fade of materialObject's material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Checkpoint : MonoBehaviour
{

    public List<GameObject> checkpoints;
    public GameObject rootLoc;
    Quaternion originalRot;
    bool waiting;
    bool fading;
    public Vector3 savedDir;
    public float yLoc;
    public Vector3 currDir;

    public GameObject currCheckpoint;
    public GameObject animatorObject;
    public GameObject materialObject;
    Material shadowMaterial;
    public GameObject objectToDestroy;

    /// <summary>
    /// Always one past the current checkpoint's index, because every read uses a post-increment;
    /// with 0 set in the inspector, Start takes entry 0 and leaves this at 1.
    /// </summary>
    public int currCheckpointIndex;
    public int totalCheckpoints;

    // Start is called before the first frame update
    void Start()
    {
        originalRot = rootLoc.transform.rotation;
        currCheckpoint = checkpoints[currCheckpointIndex++];
        totalCheckpoints = checkpoints.Count;
        currDir = currCheckpoint.transform.position - rootLoc.transform.position;
        currDir.Normalize();
        rootLoc.transform.forward = currDir;
        animatorObject.GetComponent<AnimationManager>().switchAnimation(currCheckpoint.GetComponent<CheckpointInfo>().animationToPlay);
    }

    // Update is called once per frame
    void Update()
    {
        if (!waiting)
        {
            currDir = currCheckpoint.transform.position - rootLoc.transform.position;
            currDir.Normalize();

            // On a "Descend Stairs" leg the facing is not recomputed, and savedDir keeps the
            // direction from the last other leg.
            if (currCheckpoint.GetComponent<CheckpointInfo>().animationToPlay != "Descend Stairs")
            {
                rootLoc.transform.forward = currDir;
                savedDir = rootLoc.transform.forward;
            } else
            {
                rootLoc.transform.forward = savedDir;
            }


            // The coroutine sets waiting before its first yield, in the same frame, so a single
            // arrival starts the event once.
            if (Vector3.Distance(rootLoc.transform.position, currCheckpoint.transform.position) <= 1.2f)
            {
                StartCoroutine(DoCheckpointEvent(currCheckpoint));
            }
        }

        Quaternion rot = rootLoc.transform.rotation;
        // Takes the x and z components from the start rotation and the current y and w; this runs
        // even while waiting.
        rot.Set(originalRot.x, rootLoc.transform.rotation.y, originalRot.z, rootLoc.transform.rotation.w);
        rootLoc.transform.rotation = rot;
    
        // fading is never reset, so this fade starts at most once per component.
        if(!fading && currCheckpoint.GetComponent<CheckpointInfo>().fadeGhost)
        {
            fading = true;
            // The alpha changes in fadeGhost then touch only this fresh copy assigned to the
            // renderer.
            shadowMaterial = Object.Instantiate(materialObject.GetComponent<Renderer>().material);
            materialObject.GetComponent<Renderer>().material = shadowMaterial;
            StartCoroutine(fadeGhost(6.0f));
        }
    }

    private IEnumerator DoCheckpointEvent(GameObject checkpoint)
    {
        if(checkpoint.GetComponent<CheckpointInfo>().nextCheckpoint)
        {
            // With three checkpoints, reaching entry 2 leaves the index at 3, equal to
            // totalCheckpoints, so the else branch resets to 0 and heads back to entry 0.
            if(currCheckpointIndex < totalCheckpoints)
            {
                animatorObject.GetComponent<AnimationManager>().switchAnimation(currCheckpoint.GetComponent<CheckpointInfo>().idleAnimationToPlay);
                waiting = true;
                // waitTime is whole seconds taken from CheckpointInfo.
                yield return new WaitForSeconds(checkpoint.GetComponent<CheckpointInfo>().waitTime);
                waiting = false;
                currCheckpoint = checkpoints[currCheckpointIndex++];
                currDir = currCheckpoint.transform.position - rootLoc.transform.position;
                currDir.Normalize();
                if (currCheckpoint.GetComponent<CheckpointInfo>().animationToPlay != "Descend Stairs")
                {
                    rootLoc.transform.forward = currDir;
                    savedDir = rootLoc.transform.forward;
                }
                else
                {
                    rootLoc.transform.forward = savedDir;
                }

                animatorObject.GetComponent<AnimationManager>().switchAnimation(currCheckpoint.GetComponent<CheckpointInfo>().animationToPlay);
            } else
            {
                animatorObject.GetComponent<AnimationManager>().switchAnimation(currCheckpoint.GetComponent<CheckpointInfo>().idleAnimationToPlay);
                waiting = true;
                yield return new WaitForSeconds(checkpoint.GetComponent<CheckpointInfo>().waitTime);
                waiting = false;
                currCheckpointIndex = 0;
                currCheckpoint = checkpoints[currCheckpointIndex++];
                currDir = currCheckpoint.transform.position - rootLoc.transform.position;
                currDir.Normalize();
                if (currCheckpoint.GetComponent<CheckpointInfo>().animationToPlay != "Descend Stairs")
                {
                    rootLoc.transform.forward = currDir;
                    savedDir = rootLoc.transform.forward;
                }
                else
                {
                    rootLoc.transform.forward = savedDir;
                }
                animatorObject.GetComponent<AnimationManager>().switchAnimation(currCheckpoint.GetComponent<CheckpointInfo>().animationToPlay);
            }
        } else
        {
            // Stopping point: waiting stays true, and nothing here clears it.
            waiting = true;
        }
        
    }
    public IEnumerator fadeGhost(float fadeTime)
    {
        float t = fadeTime;

        while (t > 0f)
        {
            var c = shadowMaterial.color;
            // Alpha falls linearly from 1; with fadeTime 6 it is 0.5 after three seconds.
            c.a = t / fadeTime;
            shadowMaterial.color = c;
            t -= Time.deltaTime;

            yield return null;
        }

        var col = shadowMaterial.color;
        // The loop can exit with alpha a little above zero, so it is set to exactly zero before
        // the "Particle System" child of objectToDestroy stops emitting.
        col.a = 0;
        shadowMaterial.color = col;
        var pSystem = objectToDestroy.transform.Find("Particle System").GetComponent<ParticleSystem>();
        if (pSystem)
        {
            var emission = pSystem.emission;
            emission.enabled = false;
        }

    }
}
