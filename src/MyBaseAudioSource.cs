using UnityEngine;

/// <summary>
/// One pooled sound source for a single clip; every play gets a new play id.
/// </summary>
public class MyBaseAudioSource : MonoBehaviour
{
    private static int _lastPlayID;

    private AudioSource _audioSource;

    /// <summary>
    /// Id of the latest play; 0 before the first.
    /// </summary>
    public int PlayID { get; private set; }

    public bool IsActive
    {
        get { return _audioSource != null && _audioSource.isPlaying; }
    }

    public void Init(string clipPath, AudioClip clip)
    {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.playOnAwake = false;
        _audioSource.clip = clip;
    }

    /// <summary>
    /// Plays the clip from the start at pos, cutting off a play still running. Returns the play id,
    /// or -1 when the volume is 0 and nothing plays.
    /// </summary>
    public int PlayClip(float volume, Vector3 pos)
    {
        if (volume <= 0f)
        {
            return -1;
        }
        transform.position = pos;
        _audioSource.volume = volume;
        _audioSource.Play();
        PlayID = ++_lastPlayID;
        return PlayID;
    }

    public void Stop()
    {
        _audioSource.Stop();
    }
}
