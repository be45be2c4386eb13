/*
 * Integer event codes that audio components bind to and that senders dispatch. The six values are
 * distinct.
 */
using UnityEngine;

public class AudioEvent
{
    public const int PLAY_EFFECT_AUDIO = 0; //音效

    public const int PLAY_BACKGROUND_AUDIO = 1; //背景音乐

    public const int PLAY_EFFECT_VOLUME = 5; //音效

    public const int PLAY_BG_AUDIO = 2; //播放背景乐

    public const int SET_BG_VOLUME = 3; //设置背景音量

    public const int STOP_BG_AUDIO = 4; //停止背景音乐
}
