using UnityEngine;

/// <summary>
/// Codes for the art effects; nothing receives them yet.
/// </summary>
public class ArtEvent
{
    public const int ChangeTurningPointIcon = 20;//转弯点图标

    public const int FrameAnim = 21;//帧动画
}
