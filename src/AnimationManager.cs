using UnityEngine;

/// <summary>
/// Plays animation states by name on this object's Animator, for the shadow figures.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public void switchAnimation(string animationName)
    {
        GetComponent<Animator>().Play(animationName);
    }
}
