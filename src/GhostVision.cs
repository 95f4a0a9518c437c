/*
 * Toggles a ghost view with the G key. Turning it on raises the alpha of the cameraFilter Image
 * and of shadowMaterial toward cameraFilterFadeTime, which serves as an alpha cap rather than a
 * time. It also enables particle emission on each child of ghosts. Turning it off lowers both
 * alphas to zero and disables that emission. Start sets the shadowMaterial alpha to zero, so the
 * material begins transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GhostVision : MonoBehaviour
{
    public GameObject cameraFilter;
    public float cameraFilterFadeTime = .4f;
    public GameObject ghosts;
    public GameObject currentGhost;
    public Material shadowMaterial;
    public GameObject player;
    public bool visionActive;
    bool isInvisible;
    // Start is called before the first frame update
    void Start()
    {
        // Clearing alpha here means the first G press fades the material up from zero.
        Color current = shadowMaterial.color;
        current.a = 0;
        shadowMaterial.color = current;
    }

    private IEnumerator fadeOutFilter(Color c, float fadeTime)
    {
        float t = fadeTime;

        // Only the rgb of c is used while alpha climbs as 1 - t/fadeTime; with fadeTime 5 and cap
        // 0.4 the loop passes the cap after about two seconds, and the assignment after it pins
        // alpha at the cap.
        while ( t > 0f && cameraFilter.GetComponent<Image>().color.a <= cameraFilterFadeTime )
        {
            cameraFilter.GetComponent<Image>().color = new Color(c.r,c.g,c.b,1.0f - t / fadeTime);
            t -= Time.deltaTime;

            yield return null;
        }
        
        cameraFilter.GetComponent<Image>().color = new Color(c.r, c.g, c.b, cameraFilterFadeTime);

    }

    private IEnumerator fadeInFilter(float fadeTime)
    {
        float t = fadeTime;

        // Alpha would fall from 1 as t/fadeTime but is clamped to the cap, so with fadeTime 5 and
        // cap 0.4 it holds at 0.4 for three seconds and falls to zero over the last two.
        while ( t > 0f )
        {
            Color c = cameraFilter.GetComponent<Image>().color;
            c.a = t / fadeTime;
            if (c.a > cameraFilterFadeTime)
                c.a = cameraFilterFadeTime;
            cameraFilter.GetComponent<Image>().color = c;
            t -= Time.deltaTime;

            yield return null;
        }

        Color col = cameraFilter.GetComponent<Image>().color;
        col.a = 0;
        cameraFilter.GetComponent<Image>().color = col;
    }

    public IEnumerator fadeOutGhosts(Color c, float fadeTime)
    {
        float t = fadeTime;

        // Same capped rise as fadeOutFilter, applied to shadowMaterial.
        while (t > 0f && shadowMaterial.color.a <= cameraFilterFadeTime)
        {
            shadowMaterial.color = new Color(c.r, c.g, c.b, 1.0f - t / fadeTime);
            t -= Time.deltaTime;

            yield return null;
        }

        shadowMaterial.color = new Color(c.r, c.g, c.b, cameraFilterFadeTime);
    }

    public IEnumerator fadeInGhosts( float fadeTime)
    {
        float t = fadeTime;

        // Same clamped fall as fadeInFilter, ending at alpha zero on shadowMaterial.
        while (t > 0f)
        {
            Color c = shadowMaterial.color;
            c.a = t / fadeTime;
            if (c.a > cameraFilterFadeTime)
                c.a = cameraFilterFadeTime;
            shadowMaterial.color = c;
            t -= Time.deltaTime;

            yield return null;
        }

        Color col = shadowMaterial.color;
        col.a = 0;
        shadowMaterial.color = col;
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G) )
        {
            visionActive = !visionActive;
            if (visionActive)
            {
                Color currentColor = cameraFilter.GetComponent<Image>().color;
                currentColor.a = cameraFilterFadeTime;
                StartCoroutine(fadeOutFilter(currentColor, 5.0f));
            }
            else
            {
                StartCoroutine(fadeInFilter(5.0f));
            }

            // Each child starts its own fade on the one shadowMaterial, so with several ghosts
            // several identical fades run at once; each child needs a "Particle System" child for
            // the emission toggle.
            foreach (Transform t in ghosts.transform )
            {
                currentGhost = t.gameObject;
                var pSystem = t.Find("Particle System").GetComponent<ParticleSystem>();
                if (pSystem)
                {
                    var emission = pSystem.emission;
                    emission.enabled = visionActive;
                }

                if (visionActive)
                {
                    Color currentColor = shadowMaterial.color;
                    currentColor.a = cameraFilterFadeTime;
                    StartCoroutine(fadeOutGhosts(currentColor, 5.0f));
                    isInvisible = false;
                }
                else
                {
                    StartCoroutine(fadeInGhosts( 5.0f));
                    isInvisible = true;
                }
            }

            

        }
    }
}
