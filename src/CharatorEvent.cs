using UnityEngine;

/// <summary>
/// Codes for the character area; CharatorCtrl expects a movetoMsg with CAN_MOVE and a
/// List&lt;int&gt; with SEND_MOVEID_LIST.
/// </summary>
public class CharatorEvent
{
    public const int SEND_MOVEID_LIST = 9;

    public const int CAN_MOVE = 1;//可以移动

    public const int CAN_JUMP = 2;//可以跳

    public const int MOVE_TYPE_MOVE = 3;//按照普通方式走

    public const int MOVE_TYPE_JUMP = 4;//按照跳跃方式

    public const int SEND_INIT_POS = 5; //发送最初本地坐标

    public const int CONTRL_MaskRect = 6;//控制mask的出现， 在玩家第一步完成之后， 出现下一部地方的Mak

    public const int INIT_CAR_DIRECTION = 7;//初始化小车朝向

    public const int ACTIVE_CAUTION = 8;//打开提示
}
