/*
 * Runs a consent panel: agreeing hides the panel, declining quits the application, and two links
 * show the user agreement or the privacy policy. Start looks up the buttons and the text overlay
 * and wires every listener, each of which also sends the click sound through Dispatch. The two
 * show methods follow the same steps as the settings panel's. On one platform value they open an
 * external page; otherwise they load a bundled text asset into the overlay and size its scroll
 * content from the text length.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserAgreePanel : UIBase
{
    private TextAsset policyTxt;     //声明TextAsset类型
    private Button UserAgreeBtn;
    private Button PrivacyPolicyBtn;
    private Button NoUseBtn;
    private Button AgreeBtn;
    private Image ShowImg;
    private Button closeBtn;
    private Text showtxt;
    // Start is called before the first frame update
    void Start()
    {
        UserAgreeBtn = transform.Find("textBtn/UserAgreeBtn").GetComponent<Button>();
        PrivacyPolicyBtn = transform.Find("textBtn/PrivacyPolicyBtn").GetComponent<Button>();
        NoUseBtn = transform.Find("NoUseBtn").GetComponent<Button>();
        AgreeBtn = transform.Find("AgreeBtn").GetComponent<Button>();
        closeBtn = transform.Find("ShowImg/closeBtn").GetComponent<Button>();
        ShowImg = transform.Find("ShowImg").GetComponent<Image>();
        showtxt = ShowImg.transform.Find("Scroll View/Viewport/Content/showtxt").GetComponent<Text>();

        // Agreeing only deactivates this panel; nothing is saved here.
        AgreeBtn.onClick.AddListener(() =>
        {
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            this.gameObject.SetActive(false);
        });
        NoUseBtn.onClick.AddListener(() =>
        {
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            Application.Quit();
        });
        // The click sound is sent after the text is shown, so if the text asset is missing the
        // exception stops the listener before the sound plays.
        UserAgreeBtn.onClick.AddListener(() =>
        {
            ShowUserAgreeTxt();
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        });
        PrivacyPolicyBtn.onClick.AddListener(() =>
        {
            ShowPrivacyPolicyTxt();
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        });
        closeBtn.onClick.AddListener(() =>
        {
            ShowImg.gameObject.SetActive(false);
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        });
    }

    /// <summary>
    /// On the platform value that opens a page, the overlay stays hidden. Otherwise showtxt is
    /// cleared and refilled from file/UserAgreement, which must exist because Resources.Load
    /// returns null for a missing asset.
    /// </summary>
    void ShowUserAgreeTxt()
    {
        if (Setplatom.instance.platformEnum == PlatformEnum.ANDROID_XIAOMI)
        {
            Application.OpenURL("https://policy.example/policy/serviceAgreement.html");
        }
        else
        {
            showtxt.text = "";
            //实例化TextAsset对象
            policyTxt = Resources.Load<TextAsset>("file/UserAgreement");
            ShowImg.gameObject.SetActive(true);
            showtxt.text = policyTxt.text;
            ShowImg.transform.Find("titleTxt").GetComponent<Text>().text = "《用户协议》";
            // For example, a 95-character text gives (9 + 1) * 17 = 170, so Content becomes 303
            // tall and the text sits at y = -85.
            int height = (((policyTxt.text.Length / 10) + 1) * 17);
            showtxt.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(showtxt.transform.parent.GetComponent<RectTransform>().sizeDelta.x, height + 133);
            showtxt.transform.parent.GetComponent<RectTransform>().localPosition = new UnityEngine.Vector3(showtxt.transform.parent.GetComponent<RectTransform>().localPosition.x, 0, 0);
            showtxt.GetComponent<RectTransform>().sizeDelta = new Vector2(showtxt.GetComponent<RectTransform>().sizeDelta.x, height);
            showtxt.GetComponent<RectTransform>().localPosition = new UnityEngine.Vector3(showtxt.GetComponent<RectTransform>().localPosition.x, -height / 2, 0);
        }
    }
    /// <summary>
    /// Same steps with the privacy asset and title; the overlay keeps the size set by the last
    /// shown text until the next call.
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

}
