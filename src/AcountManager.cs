/*
 * Keeps the first-launch flag and the music and sound-effect settings in PlayerPrefs, exposed as
 * properties. Each getter reads PlayerPrefs again and stores the result in its field, and each
 * setter writes the field and then the same key, so a field only mirrors the last read or write.
 * The static instance is set in Awake, so other scripts, such as Setplatom in its Start, must not
 * use it before Awake has run.
 */
using UnityEngine;

public class AcountManager : MonoBehaviour
{
    public static AcountManager instance;

    private int firstUserApp;//是否是第一次启动(0代表第一次启动，1代表已启动过)

    private int effectOnOff;//音效开关
    private float effectSize;//音效大小

    private int bgMusicOnOff;//背景音乐开关
    private float bgMusicSize;//背景音乐大小

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 设置是不是第一次启动
    /// </summary>
    public int FirstUserApp
    {
        get
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh install
            // reads 0 and counts as a first launch until something stores 1.
            firstUserApp = PlayerPrefs.GetInt("firstUserApp");
            return firstUserApp;
        }
        set
        {
            firstUserApp = value;
            PlayerPrefs.SetInt("firstUserApp", firstUserApp);
        }
    }


    /// <summary>
    /// 设置BgMusic开关
    /// </summary>
    public int BgMusicOnOff
    {
        get
        {
            bgMusicOnOff = PlayerPrefs.GetInt("bgMusicOnOff");
            return bgMusicOnOff;
        }
        set
        {
            bgMusicOnOff = value;
            PlayerPrefs.SetInt("bgMusicOnOff", bgMusicOnOff);
        }
    }
    /// <summary>
    /// 设置BgMusic大小
    /// </summary>
    public float BgMusicSize
    {
        get
        {
            // GetFloat also falls back to 0 when unset, so a volume reads as 0 until a value is
            // saved.
            bgMusicSize = PlayerPrefs.GetFloat("bgMusicSize");
            return bgMusicSize;
        }
        set
        {
            bgMusicSize = value;
            PlayerPrefs.SetFloat("bgMusicSize", bgMusicSize);
        }
    }

    /// <summary>
    /// 设置effect开关
    /// </summary>
    public int EffectOnOff
    {
        get
        {
            effectOnOff = PlayerPrefs.GetInt("effectOnOff");
            return effectOnOff;
        }
        set
        {
            effectOnOff = value;
            PlayerPrefs.SetInt("effectOnOff", effectOnOff);
        }
    }
    /// <summary>
    /// 设置effect大小
    /// </summary>
    public float EffectSize
    {
        get
        {
            effectSize = PlayerPrefs.GetFloat("effectSize");
            return effectSize;
        }
        set
        {
            effectSize = value;
            PlayerPrefs.SetFloat("effectSize", effectSize);
        }
    }




}
