using UnityEngine;

/// <summary>
/// One level's row; map, guide and button fields stay raw strings, and 0 in AddStarTime or
/// AddStarStep means no limit.
/// </summary>
[SelectionBase]
public class Level
{
    /// <summary>
    /// 关卡Id
    /// </summary>
    public int LevelId { get; set; }

    /// <summary>
    /// 基础地图
    /// </summary>
    public string BaseMapInt { get; set; }

    /// <summary>
    /// 涂鸦地图
    /// </summary>
    public string PropMapInt { get; set; }

    /// <summary>
    /// 是否显示引导挥手
    /// </summary>
    public string NeedGuide { get; set; }

    /// <summary>
    /// 显示按钮
    /// </summary>
    public string BtnInt { get; set; }

    /// <summary>
    /// 小车倒计时时间， 为0表示无倒计时
    /// </summary>
    public int AddStarTime { get; set; }

    /// <summary>
    /// 本关卡要求的步数, 为0表示无限制
    /// </summary>
    public int AddStarStep { get; set; }

    /// <summary>
    /// 小车初始行进方向
    /// </summary>
    public int initDirection { get; set; }
}
