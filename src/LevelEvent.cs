using UnityEngine;

public class LevelEvent : MonoBehaviour
{
    /// <summary>
    /// 选择了地图显示初始化面板
    /// </summary>
    public const int INIT_SELECT_BTN = 1;

    /// <summary>
    /// 初始化地图
    /// </summary>
    public const int INIT_MAP = 2;

    /// <summary>
    /// 管理者获取地图信息
    /// </summary>
    public const int GET_LEVEL = 3;

    /// <summary>
    /// 外界设置等级信息
    /// </summary>
    public const int SET_LEVEL = 4;

    /// <summary>
    /// 开始计时
    /// </summary>
    public const int BEGIN_TIMING = 5;

}
