/*
 * On a first launch (FirstUserApp 0), Android platform values show the UserAgreePanel child and
 * save 1. Any other platform never saves the flag, so the check runs again on every launch.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setplatom : MonoBehaviour
{
    public static Setplatom instance;

    public PlatformEnum platformEnum;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        if (AcountManager.instance.FirstUserApp == 0)
        {
            if (instance.platformEnum == PlatformEnum.ANDROID || instance.platformEnum == PlatformEnum.ANDROID_XIAOMI)
            {
                transform.Find("UserAgreePanel").gameObject.SetActive(true);
                AcountManager.instance.FirstUserApp = 1;
            }
        }
    }

 }
