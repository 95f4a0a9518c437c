using UnityEngine;


///<summary>
/// Class to spawn ghosts at a certain amount of time. 
///</summary>
public class SpawnGhost : MonoBehaviour {

    //the object to copy over - so we can spawn more ghosts
    public GameObject objectToCopy;

    //the character's root to set the parent of the object to copy.
    public GameObject parent;
    
    //the time in which to spawn object
    public int spawnTime;

    //what we need to alternate in spawning a ghost.
    public bool alternateTrigger;

    //the object holding the ghost vision settings and shadow material
    public GameObject ghostVision;

	// Use this for initialization
	void Start () {
        //if the trigger has to be flipped to true first.
        if (alternateTrigger) {
            // The immediate spawn flips the trigger to false, so the first repeat does not spawn.
            spawn();
        }

        // Spawns fall on every second call: with spawnTime 5 and the trigger off, calls at 5, 10,
        // 15 and 20 spawn at 10 and 20.
        InvokeRepeating("spawn", spawnTime, spawnTime);

	}
	
	// Update is called once per frame
	void Update () {
    }

    /// <summary>
    /// Handle the spawning of our ghost copies.
    ///Set the parent as the given parent.
    ///Contingent on if we are toggling a ghost with its shadow or just the shadow.
    /// Turn on the particles if we are seeing the ghost with its shadow.
    ///Set the shadow alpha here because of prefab issues with constant setting opacity.
    ///Alternate triggers after each spawn.
    ///</summary>
    void spawn() {
        //only spawn ghosts if the alternateTrigger is triggered (switched state)
        if (alternateTrigger) {


            GameObject cloned = Instantiate(objectToCopy);
            cloned.transform.position = transform.position;
            // Setting the parent keeps the world position just assigned.
            cloned.transform.parent = parent.transform;
            cloned.SetActive(true);

            //if the ghost is on, turn on the particles, otherwise make it transparent
            if (ghostVision.GetComponent<GhostVision>().visionActive) {
                ParticleSystem par = cloned.transform.Find("Particle System").GetComponent<ParticleSystem>();
                if (par) {
                    ParticleSystem.EmissionModule em = par.emission;
                    em.enabled = true;
                }
            }
            else {
                // This edits the material itself, so every renderer using it turns transparent,
                // not just this clone.
                Color clr = ghostVision.GetComponent<GhostVision>().shadowMaterial.color;
                clr.a = 0.0f;
                ghostVision.GetComponent<GhostVision>().shadowMaterial.color = clr;
            }
        }
        //flip the trigger so we can trigger the spawn on the next interval.
            if (!alternateTrigger) {
                // The flip runs on every call, whether or not a ghost spawned.
                alternateTrigger = true;
            } else {
                alternateTrigger = false;
            }
    }

}
