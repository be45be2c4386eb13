using UnityEngine;

public class MapEvent
{
    /// <summary>
    /// 初始化基地图
    /// </summary>
    public const int INIT_BASE_MAP = 0;

    /// <summary>
    /// 初始化道具图
    /// </summary>
    public const int INIT_PROP_MAP = 1;

    /// <summary>
    /// 判断能否移动
    /// </summary>
    public const int JUDGE_CAN_MOVE = 2;

    /// <summary>
    /// 销毁掉所有的地图块
    /// </summary>
    public const int CLEAR_MAP = 4;

    /// <summary>
    /// 新手引导
    /// </summary>
    public const int BEGIN_GUIDE = 5;

    /// <summary>
    /// 新手引导后实际操作
    /// </summary>
    public const int AGAIN_GUIDE = 6;

    /// <summary>
    /// 判断我方单位是否在目标单位上
    /// </summary>
    public const int JUDGE_IF_ON_DSTI = 7;
}
