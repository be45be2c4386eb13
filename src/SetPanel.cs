/*
 * Builds a settings panel that shows and edits two audio channels, sound effects and background
 * music, each with an on/off button, a volume slider and two status icons, plus buttons to close
 * the panel, quit, clear stored login keys and show two policy texts. Every time the panel is
 * enabled, Init first calls Start_ to load sprites and find widgets, then copies the on/off flags
 * and volumes from AcountManager.instance into those widgets. Start runs once, after the first
 * enable, and wires the listeners. The click handlers flip a local bool, update the widgets, write
 * the new value back to AcountManager.instance and send audio events through Dispatch. On one
 * platform value the policy buttons open an external page; otherwise they load a text asset into a
 * scrolling overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : UIBase
{
    private Button effectBtn;
    /// <summary>
    /// Local mirror of AcountManager.instance.EffectOnOff, re-seeded by Start_ on every enable
    /// (true only when the flag is exactly 1) and flipped by each effect button click to choose the
    /// branch in effectBtnClick.
    /// </summary>
    private bool effectBool;//判断音效开关的动画效果
    private Slider effectSlider;
    private Button bgMusicBtn;
    private bool bgMusicBool;//判断音乐开关的动画效果
    private Slider bgMusicSlider;
    private Button closeBtn;
    private Button exitSysBtn;
    private Button switchAcountBtn;
    private Sprite onSpri;
    private Sprite offSpri;

    Sprite music_OFF;//音乐关按钮
    Sprite music_ON;//音乐开按钮
    Sprite volume_OFF;//音量小喇叭按钮
    Sprite volume_ON;//音量大喇叭按钮
    Sprite sound_OFF;//音效关按钮
    Sprite sound_ON;//音效开按钮

    private Button UserAgreeBtn;
    private Button PrivacyPolicyBtn;
    private Image ShowImg;
    private Text showtxt;
    private TextAsset policyTxt;     //声明TextAsset类型
    private Button showImgcloseBtn;

    /// <summary>
    /// As assigned by Init and the handlers: image1 shows music on/off, image2 music volume, image3
    /// effect on/off and image4 effect volume.
    /// </summary>
    private Image image1;
    private Image image2;
    private Image image3;
    private Image image4;
    /// <summary>
    /// Unity calls OnEnable on every activation, and on the first one before Start, so Init cannot
    /// rely on anything Start sets.
    /// </summary>
    private void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Calls Start_ first, because on the first enable Start has not run yet and the fields used
    /// below would still be null. For each channel a stored flag of 0 shows the off sprite, locks
    /// the slider and sets the off icon, and any other value shows on. The slider then takes the
    /// stored volume, and a volume of exactly 0 selects volume_OFF.
    /// </summary>
    public void Init()
    {
        Start_();

        //音效开关的按钮初始化
        if (AcountManager.instance.EffectOnOff == 0)
        {
            effectBtn.GetComponent<Image>().sprite = offSpri;
            effectSlider.interactable = false;
            image3.sprite = sound_OFF;
        }
        else
        {
            effectBtn.GetComponent<Image>().sprite = onSpri;
            effectSlider.interactable = true;
            image3.sprite = sound_ON;
        }
        //音效大小
        effectSlider.value = AcountManager.instance.EffectSize;
        // Setting Slider.value raises onValueChanged when the value changes. On later reopenings,
        // once Start has attached listeners, this can call effectSliderClick, which writes the
        // same size back and dispatches PLAY_EFFECT_VOLUME.
        if (effectSlider.value == 0)
        {
            image4.sprite = volume_OFF;
        }
        else
        {
            image4.sprite = volume_ON;
        }

        //背景音乐的开关按钮初始化
        if (AcountManager.instance.BgMusicOnOff == 0)
        {
            bgMusicBtn.GetComponent<Image>().sprite = offSpri;
            bgMusicSlider.interactable = false;
            image1.sprite = music_OFF;
        }
        else
        {
            bgMusicBtn.GetComponent<Image>().sprite = onSpri;
            bgMusicSlider.interactable = true;
            image1.sprite = music_ON;
            // Sent on every enable while the music flag is nonzero; the off branch sends nothing.
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_BG_AUDIO, "bg");
        }

         
        //背景音乐音量大小
        bgMusicSlider.value = AcountManager.instance.BgMusicSize;
        if (bgMusicSlider.value == 0)
        {
            image2.sprite = volume_OFF;
        }
        else
        {
            image2.sprite = volume_ON;
        }
    }

    /// <summary>
    /// Looks up the widgets, sprites and icon images that Init needs, and reseeds both bools from
    /// the stored flags. transform.Find returns null for a missing child, and the GetComponent call
    /// on that null then throws, so these child paths must match the panel hierarchy.
    /// </summary>
    void Start_()
    {
        onSpri = Resources.Load<Sprite>("texture/Choice/kai");
        offSpri = Resources.Load<Sprite>("texture/Choice/guan");
        effectBool = AcountManager.instance.EffectOnOff == 1 ? true : false;
        bgMusicBool = AcountManager.instance.BgMusicOnOff == 1 ? true : false;
        effectBtn = transform.Find("effectBtn").GetComponent<Button>();
        effectSlider = transform.Find("effectSlider").GetComponent<Slider>();
        bgMusicBtn = transform.Find("bgMusicBtn").GetComponent<Button>();
        bgMusicSlider = transform.Find("bgMusicSlider").GetComponent<Slider>();
        closeBtn = transform.Find("closeBtn").GetComponent<Button>();
        exitSysBtn = transform.Find("exitSysBtn").GetComponent<Button>();
        switchAcountBtn = transform.Find("switchAcountBtn").GetComponent<Button>();

        music_OFF = Resources.Load<Sprite>("texture/Choice/music_OFF");
        music_ON = Resources.Load<Sprite>("texture/Choice/music_ON");
        volume_OFF = Resources.Load<Sprite>("texture/Choice/volume_OFF");
        volume_ON = Resources.Load<Sprite>("texture/Choice/volume_ON");
        sound_OFF = Resources.Load<Sprite>("texture/Choice/sound_OFF");
        sound_ON = Resources.Load<Sprite>("texture/Choice/sound_ON");
        image1 = transform.Find("effectImg1/Image").GetComponent<Image>();
        image2 = transform.Find("voiceImg2/Image").GetComponent<Image>();
        image3 = transform.Find("effectImg3/Image").GetComponent<Image>();
        image4 = transform.Find("voiceImg4/Image").GetComponent<Image>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Start runs only once, so the listeners below are attached a single time however often
        // the panel is reopened. It repeats the lookups of Start_ and also finds the policy
        // overlay and its buttons, which Start_ does not.
        effectBtn = transform.Find("effectBtn").GetComponent<Button>();
        effectSlider = transform.Find("effectSlider").GetComponent<Slider>();
        bgMusicBtn = transform.Find("bgMusicBtn").GetComponent<Button>();
        bgMusicSlider = transform.Find("bgMusicSlider").GetComponent<Slider>();
        closeBtn = transform.Find("closeBtn").GetComponent<Button>();
        exitSysBtn = transform.Find("exitSysBtn").GetComponent<Button>();
        switchAcountBtn = transform.Find("switchAcountBtn").GetComponent<Button>();
        UserAgreeBtn = transform.Find("UserAgreeBtn").GetComponent<Button>();
        PrivacyPolicyBtn = transform.Find("PrivacyPolicyBtn").GetComponent<Button>();
        ShowImg = transform.Find("ShowImg").GetComponent<Image>();
        showtxt = ShowImg.transform.Find("Scroll View/Viewport/Content/showtxt").GetComponent<Text>();
        showImgcloseBtn = transform.Find("ShowImg/closeBtn").GetComponent<Button>();

        music_OFF = Resources.Load<Sprite>("texture/Choice/music_OFF");
        music_ON = Resources.Load<Sprite>("texture/Choice/music_ON");
        volume_OFF = Resources.Load<Sprite>("texture/Choice/volume_OFF");
        volume_ON = Resources.Load<Sprite>("texture/Choice/volume_ON");
        sound_OFF = Resources.Load<Sprite>("texture/Choice/sound_OFF");
        sound_ON = Resources.Load<Sprite>("texture/Choice/sound_ON");
        image1 = transform.Find("effectImg1/Image").GetComponent<Image>();
        image2 = transform.Find("voiceImg2/Image").GetComponent<Image>();
        image3 = transform.Find("effectImg3/Image").GetComponent<Image>();
        image4 = transform.Find("voiceImg4/Image").GetComponent<Image>();

        // Closing the overlay only hides it; showtxt keeps its text until the next Show call
        // clears and replaces it.
        showImgcloseBtn.onClick.AddListener(() =>
        {
            ShowImg.gameObject.SetActive(false);
        });
        UserAgreeBtn.onClick.AddListener(() =>
        {
            ShowUserAgreeTxt();
        });
        PrivacyPolicyBtn.onClick.AddListener(() =>
        {
            ShowPrivacyPolicyTxt();
        });
        effectBtn.onClick.AddListener(() =>
        {
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            effectBtnClick();
        });
        effectSlider.onValueChanged.AddListener((value) =>
        {
            effectSliderClick(value);
        });
        bgMusicBtn.onClick.AddListener(() =>
        {
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            bgMusicBtnClick();
        });
        bgMusicSlider.onValueChanged.AddListener((value) =>
        {
            bgMusicSliderClick(value);
        });
        // After the panel is hidden, the next activation runs OnEnable and Init again and re-reads
        // the stored settings.
        closeBtn.onClick.AddListener(() =>
        {
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            setPanelActive(false);
        });
        exitSysBtn.onClick.AddListener(() =>
        {

            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            ExitSysBtnClick();
        });
        switchAcountBtn.onClick.AddListener(() =>
        {

            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            switchAcountBtnClick();
        });
    }

    /// <summary>
    /// On the platform value checked here, the agreement opens as an external page and the overlay
    /// is left alone. Otherwise the bundled text is loaded into the overlay and the scroll content
    /// is sized from the text's character count.
    /// </summary>
    void ShowUserAgreeTxt()
    {
        if (Setplatom.instance.platformEnum== PlatformEnum.ANDROID_XIAOMI)
        {
            Application.OpenURL("https://policy.example/policy/serviceAgreement.html");
        }
        else
        {
            // Resources.Load returns null when no asset exists at the path, so the .text reads
            // below need file/UserAgreement to be present.
            showtxt.text = "";
            //实例化TextAsset对象
            policyTxt = Resources.Load<TextAsset>("file/UserAgreement");
            ShowImg.gameObject.SetActive(true);
            showtxt.text = policyTxt.text;
            ShowImg.transform.Find("titleTxt").GetComponent<Text>().text = "《用户协议》";
            // Integer division gives steps of 17 per 10 characters. For example, 250 characters
            // give (25 + 1) * 17 = 442, so Content becomes 442 + 133 = 575 tall, and 9 characters
            // still give 17.
            int height = (((policyTxt.text.Length / 10) + 1) * 17);
            showtxt.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(showtxt.transform.parent.GetComponent<RectTransform>().sizeDelta.x, height + 133);
            // Resetting Content's y to 0 starts each newly shown text at the same scroll offset
            // rather than where the last one was left.
            showtxt.transform.parent.GetComponent<RectTransform>().localPosition = new UnityEngine.Vector3(showtxt.transform.parent.GetComponent<RectTransform>().localPosition.x, 0, 0);
            showtxt.GetComponent<RectTransform>().sizeDelta = new Vector2(showtxt.GetComponent<RectTransform>().sizeDelta.x, height);
            // Moves the text down by half its height, -221 for a height of 442. Because -height /
            // 2 is integer division, a height of 17 gives -8.
            showtxt.GetComponent<RectTransform>().localPosition = new UnityEngine.Vector3(showtxt.GetComponent<RectTransform>().localPosition.x, -height / 2, 0);

        }
    }
    /// <summary>
    /// Same steps as ShowUserAgreeTxt, using the privacy asset and title. The overlay keeps
    /// whatever size the last shown text set until the next call.
    /// </summary>
    void ShowPrivacyPolicyTxt()
    {
        if (Setplatom.instance.platformEnum == PlatformEnum.ANDROID_XIAOMI)
        {
            Application.OpenURL("https://policy.example/policy/privacyPolicy.html");
        }
        else
        {
            showtxt.text = "";
            //实例化TextAsset对象
            policyTxt = Resources.Load<TextAsset>("file/PrivacyPolicy");
            ShowImg.gameObject.SetActive(true);
            showtxt.text = policyTxt.text;
            ShowImg.transform.Find("titleTxt").GetComponent<Text>().text = "《隐私保护指引》";
            int height = (((policyTxt.text.Length / 10) + 1) * 17);
            showtxt.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(showtxt.transform.parent.GetComponent<RectTransform>().sizeDelta.x, height + 133);
            showtxt.transform.parent.GetComponent<RectTransform>().localPosition = new UnityEngine.Vector3(showtxt.transform.parent.GetComponent<RectTransform>().localPosition.x, 0, 0);
            showtxt.GetComponent<RectTransform>().sizeDelta = new Vector2(showtxt.GetComponent<RectTransform>().sizeDelta.x, height);
            showtxt.GetComponent<RectTransform>().localPosition = new UnityEngine.Vector3(showtxt.GetComponent<RectTransform>().localPosition.x, -height / 2, 0);
        }
    }

    /// <summary>
    /// Flips effectBool and applies the matching state: on enables the slider and stores 1, off
    /// locks the slider and stores 0. This handler sends no audio event; only the click sound is
    /// sent, by the listener.
    /// </summary>
    void effectBtnClick()
    {
        effectBool = !effectBool;
        if (effectBool)
        {
            effectBtn.GetComponent<Image>().sprite = onSpri;
            effectSlider.interactable = true;
            AcountManager.instance.EffectOnOff = 1;
            image3.sprite = sound_ON;
        }
        else
        {
            effectBtn.GetComponent<Image>().sprite = offSpri;
            effectSlider.interactable = false;
            AcountManager.instance.EffectOnOff = 0;
            image3.sprite = sound_OFF;
        }
    }

    /// <summary>
    /// Runs on every slider change, including changes caused by Init setting Slider.value. It
    /// stores the value before dispatching it as PLAY_EFFECT_VOLUME.
    /// </summary>
    void effectSliderClick(float value)
    {
        AcountManager.instance.EffectSize = value;
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_VOLUME, value);
        if (value == 0)
        {
            image4.sprite = volume_OFF;
        }
        else
        {
            image4.sprite = volume_ON;
        }
    }

    /// <summary>
    /// Unlike the effect toggle, this one also drives playback. After storing 1 or 0 in
    /// BgMusicOnOff, on dispatches PLAY_BG_AUDIO with "bg" and off dispatches STOP_BG_AUDIO.
    /// </summary>
    void bgMusicBtnClick()
    {
        bgMusicBool = !bgMusicBool;
        if (bgMusicBool)
        {
            image1.sprite = music_ON;
            bgMusicBtn.GetComponent<Image>().sprite = onSpri;
            bgMusicSlider.interactable = true;
            AcountManager.instance.BgMusicOnOff = 1;
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_BG_AUDIO, "bg");
        }
        else
        {
            image1.sprite = music_OFF;
            bgMusicBtn.GetComponent<Image>().sprite = offSpri;
            bgMusicSlider.interactable = false;
            AcountManager.instance.BgMusicOnOff = 0;
            Dispatch(AreaCode.AUDIO, AudioEvent.STOP_BG_AUDIO, null);
        }
    }

    /// <summary>
    /// Stores the new volume and sends it as SET_BG_VOLUME; a value of exactly 0 swaps image2 to
    /// volume_OFF.
    /// </summary>
    void bgMusicSliderClick(float value)
    {
        AcountManager.instance.BgMusicSize = value;
        Dispatch(AreaCode.AUDIO, AudioEvent.SET_BG_VOLUME, value);
        if (value == 0)
        {
            image2.sprite = volume_OFF;
        }
        else
        {
            image2.sprite = volume_ON;
        }
    }

    //退出系统
    void ExitSysBtnClick()
    {
        Application.Quit();
    }
    //切换账户
    void switchAcountBtnClick()
    {
        // Deletes only the two saved login keys, and PlayerPrefs.DeleteKey does nothing for an
        // absent key. The panel stays open and no screen change follows here.
        PlayerPrefs.DeleteKey("NameStr");
        PlayerPrefs.DeleteKey("PsdStr");
    }
    void OnDisable()
    {

    }
}
