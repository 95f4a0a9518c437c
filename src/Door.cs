/*
 * Toggles a door by turning it 90 degrees about its local y axis over one second, and plays clip 0
 * of an AudioPlayer taken from an "Audio" child or, failing that, from this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    public AudioPlayer ref_playerAudio;
    private Renderer ren;
    private bool interacting = false;
    bool isOpen = false;

    public bool InverseRotation = false;
    private void Awake()
    {
        Transform audioTransform = transform.Find("Audio");
        if(audioTransform)
        {
            ref_playerAudio = audioTransform.GetComponent<AudioPlayer>();
        } else
        {
            ref_playerAudio = GetComponent<AudioPlayer>();
        }
    }
    void Start()
    {
        ren = this.GetComponent<Renderer>();
    }

    public void interact()
    {
        // Calls made while a turn is still running are ignored until rotateSequence clears the
        // flag.
        if (interacting) return;
        interacting = true;
        // A closed door turns -90 degrees and an open one +90, both negated when InverseRotation
        // is set.
        float rot = isOpen ? 90f : -90f;
        rot = InverseRotation ? -rot : rot;
        StartCoroutine(rotateSequence(new Vector3(0.0f, rot, 0.0f), 1.0f));

        if(ref_playerAudio)
        {
            ref_playerAudio.PlaySoundAtIndex(0);
        }
        
    }

    private IEnumerator rotateSequence(Vector3 rot, float time)
    {
        isOpen = !isOpen;
        Quaternion init = transform.localRotation;
        Quaternion targ = init * Quaternion.Euler(rot);

        float t = 0;
        while (t < 1f)
        {
            transform.localRotation = Quaternion.Slerp(init, targ, t);
            // t reaches 1 after time seconds; the last Slerp stops short of 1, so the target is
            // assigned exactly after the loop.
            t += Time.deltaTime / time;
            yield return null;
        }

        transform.localRotation = targ;
        interacting = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
