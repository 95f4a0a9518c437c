using UnityEngine;

/// <summary>
/// Holds the skinned mesh used as the shadow; it has no behaviour of its own.
/// </summary>
public class ShadowPerson : MonoBehaviour {

    //the skinned mesh to act as the shadow
    public GameObject skinnedMesh;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
