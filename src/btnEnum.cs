/// <summary>
/// 方向按钮; CharatorCtrl runs 0 as forward, 2 as a right turn and 3 as a left turn.
/// </summary>
public enum btnEnum
{
    forwordBtn,//前进
    backBtn,//后退
    rightBtn,//右转
    leftBtn,//左转
}
