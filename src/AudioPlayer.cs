using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public AudioClip[] m_arrClips;

    public AudioSource m_audioSource;

    private float randomPitch;
    public float lowPitchRange = .9f;
    public float highPitchRange = 1.2f;

    // Start is called before the first frame update
    void Start()
    {
        m_audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Plays clip idx (must be a valid index into m_arrClips) at a random pitch between
    /// lowPitchRange and highPitchRange, so repeated sounds vary slightly.
    /// </summary>
    public void PlaySoundAtIndex(int idx)
    {
        m_audioSource.clip = m_arrClips[idx];
        m_audioSource.pitch = Random.Range(lowPitchRange, highPitchRange);
        m_audioSource.Play();
        
    }
}
