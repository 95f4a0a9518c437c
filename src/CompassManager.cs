using UnityEngine;

public class CompassManager : MonoBehaviour
{
    public GameObject player;
    Vector3 prevForward;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        prevForward = player.transform.forward;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 currForward = player.transform.forward;
        // Both forwards are unit vectors, so angle is the turn in radians since last frame.
        float angle = Mathf.Acos(Vector3.Dot(currForward, prevForward) / Vector3.Magnitude(currForward) * Vector3.Magnitude(prevForward));
        prevForward = currForward;
    }
}
