/*
 * Plays background music on the attached AudioSource. Awake binds the play, stop and volume codes.
 * Start plays "bg" at the stored volume only when the account's music switch is 1. Execute loads a
 * named clip from Resources/Audio, pauses the music or sets the volume.
 */
#define DEBUG_LOG
#define DEBUG_WARNING
#define DEBUG_ERROR

using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class BgAudio : AudioBase
{
    public static BgAudio instance;

    AudioSource audioSource;

    void Awake()
    {
        instance = this;
        Bind(AudioEvent.PLAY_BG_AUDIO, AudioEvent.STOP_BG_AUDIO, AudioEvent.SET_BG_VOLUME);
    }

    void Start()
    {
        // audioSource is first set here, so messages must arrive after Start.
        audioSource = GetComponent<AudioSource>();
        if (AcountManager.instance.BgMusicOnOff == 1)
        {
            playAudio("bg");
            audioSource.volume = AcountManager.instance.BgMusicSize;
        }
    }

    public override void Execute(int eventCode, object message)
    {
        switch (eventCode)
        {
            case AudioEvent.PLAY_BG_AUDIO:
                playAudio(message.ToString());
                break;
            case AudioEvent.STOP_BG_AUDIO:
                stopAudio();
                break;
            case AudioEvent.SET_BG_VOLUME:
                // The message must be a boxed float, or the unboxing cast throws.
                setVolume((float)message);
                break;
            default:
                break;
        }
    }

    void playAudio(string assetName)
    {
        AudioClip audioClip = Resources.Load<AudioClip> ("Audio/" + assetName);
        audioSource.clip = audioClip;

        // A clip whose name contains "fail" or "win" runs once, and then the coroutine switches
        // back to "bg".
        if(assetName.Contains("fail") || assetName.Contains("win"))
        {
            StartCoroutine(acOver(audioClip.length));
        }
        // The volume is reset from the account setting on every play, so a value from
        // SET_BG_VOLUME lasts only until the next clip starts.
        audioSource.volume = AcountManager.instance.BgMusicSize;
        audioSource.Play();
    }

    IEnumerator acOver(float acLength)
    {
        yield return new WaitForSeconds(acLength);
        playAudio("bg");
    }

    void setVolume(float value)
    {
        audioSource.volume = value;
    }

    void stopAudio()
    {
        audioSource.Pause();
    }

}
