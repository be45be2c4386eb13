/*
 * Plays sound effects on the attached AudioSource. Awake binds the play and volume codes, and
 * Start sets the volume from the account's effect size. A play request loads
 * Resources/Audio/<name> into the single source, so a new effect cuts off one still playing.
 * Nothing plays while the account's effect switch is 0.
 */
using UnityEngine;

public class EffectAudio : AudioBase
{
    public static EffectAudio instance;

    AudioSource audioSource;

    void Awake ()
    {
        instance = this;
        Bind(AudioEvent.PLAY_EFFECT_AUDIO, AudioEvent.PLAY_EFFECT_VOLUME);
    }

    public override void Execute(int eventCode, object message)
    {
        switch (eventCode)
        {
            case AudioEvent.PLAY_EFFECT_AUDIO:
                playerEffectAudio(message.ToString());
                break;
            case AudioEvent.PLAY_EFFECT_VOLUME:
                // The message must be a boxed float, or the unboxing cast throws.
                setVolume((float)message);
                break;
            default:
                break;
        }
    }

    void Start()
    {
        // audioSource is first set here, so effect messages must arrive after Start.
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = AcountManager.instance.EffectSize;
    }

    void playerEffectAudio(string assetName)
    {
        if (AcountManager.instance.EffectOnOff == 0)
        {
            return;
        }
        AudioClip audioClip = Resources.Load<AudioClip>("Audio/" + assetName);
        audioSource.clip = audioClip;
        audioSource.Play();
    }

    void setVolume(float value)
    {
        audioSource.volume = value;
    }

}
