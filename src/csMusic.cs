/*
 * Plays music through channelCount AudioSource channels that Awake adds to this object. In the
 * "setting" scene it loops clip 0. In other scenes it waits until a csBattleManager or csSpecial
 * instance exists, then loops every clip at once, one per free channel. Both paths do nothing
 * while music is muted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csMusic : MonoBehaviour
{
    [SerializeField]    private int channelCount;

    private IList<AudioSource> _channels;

    [SerializeField] private AudioClip[] clips;

    private static csMusic inst;
    public static csMusic Inst
    {
        get
        {
            return inst;
        }
    }
    void Awake()
    {
        inst = this;
        this._channels = new List<AudioSource>();
        for (var i = 0; i < this.channelCount; i++)
        {
            this._channels.Add(this.gameObject.AddComponent<AudioSource>());
        }
    }

    void Start()
    {
        if (Application.loadedLevelName == "setting")
        {
            if (!csData.Inst.IsMscMute)
                PlaySound(0, true, 1f);
            return;
        }
        if (!csData.Inst.IsMscMute)
            StartCoroutine("Check");
    }
    IEnumerator Check()
    {
        while (true)
        {
            // Polls once a frame and stops after the first start.
            if (csBattleManager.Inst || csSpecial.Inst)
            {
                PlaySound();
                yield break;
            }
            yield return null;
        }
    }
    public void PlaySound()
    {
        for (int i = 0; i < clips.Length; i++)
            PlaySound(i, true, 1f);
    }
    public void StopSound()
    {
        for (var j = 0; j < this._channels.Count; j++)
        {
            this._channels[j].Stop();
        }
    }
    /// <summary>
    /// Uses the first idle channel; when all channels are busy the request is dropped, so clips
    /// beyond channelCount are never heard.
    /// </summary>
    public void PlaySound(int id, bool loop, float vol)
    {
        var chosenChannel = this.FindChannel();
        if (chosenChannel == -1)
        {
            return;
        }
        this._channels[chosenChannel].clip = this.clips[id];
        this._channels[chosenChannel].loop = loop;
        this._channels[chosenChannel].volume = vol;
        this._channels[chosenChannel].Play();
    }

    private int FindChannel()
    {
        for (var i = 0; i < this.channelCount; i++)
        {
            if (this._channels[i] != null && !this._channels[i].isPlaying)
            {
                return i;
            }
        }
        return -1;
    }
}
