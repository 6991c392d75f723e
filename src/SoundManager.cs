/*
 * An audio hub reached through its static instance. PlaySingle overlays an indexed clip on
 * efxSource, while PlayTransmission replaces the source clip and plays it until stopTransmission.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource efxSource;
    public AudioSource musicSource;
    public AudioClip[] clips;
    public AudioClip[] transmissionSound;

    void Awake()
    {
        instance = this;
    }

    public void PlaySingle(int clip)
    {
        efxSource.PlayOneShot(clips[clip]);
    }

    public void PlayTransmission(int clip)
    {
        efxSource.clip = transmissionSound[clip];
        efxSource.Play();
    }

    public void stopTransmission()
    {
        efxSource.Stop();
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);

        efxSource.clip = clips[randomIndex];
        // This pitch stays on efxSource, so later PlaySingle and PlayTransmission calls also play
        // at 1.05.
        efxSource.pitch = 1.05f;
        efxSource.Play();
    }
}
