using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 引导遮罩: hands the guided Target to the GuidanceEventPenetrate on the same object, so taps pass
/// only through the target. GuidePanel sets Target, then calls Awake again.
/// </summary>
public class RectGuidanceController : MonoBehaviour
{
    public Image Target;

    public void Awake()
    {
        GetComponent<GuidanceEventPenetrate>().SetTargetImage(Target);
    }
}
