using UnityEngine;

public class CameraLerp : MonoBehaviour
{
    public GameObject targetToLerpTo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(targetToLerpTo != null)
        {
            // Each frame moves a Time.deltaTime fraction of the remaining way, so motion eases in
            // and only approaches the target without landing on it.
            this.transform.position = Vector3.Lerp(this.transform.position, targetToLerpTo.transform.position, Time.deltaTime);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetToLerpTo.transform.rotation, Time.deltaTime);
        }
    }

    public void LerpTo(GameObject target)
    {
        targetToLerpTo = target;
    }
}
