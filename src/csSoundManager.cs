using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound effects, played like csMusic plays music: each clip on the first free channel. StopSound
/// keeps every channel silent until ResumeSound, so a muted player hears no effect.
/// </summary>
public class csSoundManager : MonoBehaviour
{
    [SerializeField] private int channelCount;
    [SerializeField] private AudioClip[] clips;

    private IList<AudioSource> channels;
    private bool isStopped;

    static csSoundManager inst;
    public static csSoundManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csSoundManager>();
            }
            return inst;
        }
    }

    void Awake()
    {
        channels = new List<AudioSource>();
        for (int i = 0; i < channelCount; i++)
        {
            channels.Add(gameObject.AddComponent<AudioSource>());
        }
    }

    public void PlaySound(int id)
    {
        PlaySound(id, false, 1f);
    }

    /// <summary>
    /// Does nothing while stopped or when every channel is busy.
    /// </summary>
    public void PlaySound(int id, bool loop, float vol)
    {
        if (isStopped)
        {
            return;
        }
        foreach (AudioSource channel in channels)
        {
            if (!channel.isPlaying)
            {
                channel.clip = clips[id];
                channel.loop = loop;
                channel.volume = vol;
                channel.Play();
                return;
            }
        }
    }

    public void StopSound()
    {
        isStopped = true;
        foreach (AudioSource channel in channels)
        {
            channel.Stop();
        }
    }

    public void ResumeSound()
    {
        isStopped = false;
    }
}
