using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 实现 ICanvasRaycastFilter：目标图片区域内的射线穿透到下层，其余区域被挡住。
/// 使 UGUI EventSystem 的射线落到遮罩图的目标区域时能穿透到下层的按钮。
/// </summary>
public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image _targetImage;

    /// <summary>
    /// Passing null returns the filter to blocking every tap.
    /// </summary>
    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }

    /// <summary>
    /// 返回 true 表示该点处的图片吃掉事件，
    /// false 表示事件穿透到下层 Raycaster
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // With no target set, every point blocks, so the mask swallows all taps until
        // SetTargetImage is called.
        if (_targetImage == null)
        {
            return true; // 未设置时默认全部吃事件
        }
        // 目标区域内穿透（return false），其余挡住（return true）
        return !RectTransformUtility.RectangleContainsScreenPoint(
            _targetImage.rectTransform, sp, eventCamera);
    }
}
