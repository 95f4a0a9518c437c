using UnityEngine;

/// <summary>
/// Per-checkpoint settings read by Checkpoint. The animation names go unchanged to
/// AnimationManager.switchAnimation.
/// </summary>
public class CheckpointInfo : MonoBehaviour
{
    public bool nextCheckpoint;
    public bool fadeGhost;
    public int waitTime;
    public string animationToPlay = "None";
    public string idleAnimationToPlay = "None";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
