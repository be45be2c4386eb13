/*
 * Integer codes for car actions. FORWORD_ is commented as reverse, and the values 0 to 7 are
 * distinct.
 */
using UnityEngine;

public class CarEvent
{
    public const int FORWORD = 0;//前进
    public const int TURN_RIGHT = 1;//右转
    public const int TURN_LEFT = 2;//左转
    public const int CAR_LIGHT = 3;//开灯

    public const int FORWORD_ = 4;//后退

    public const int BEGIN_MOVE = 5;//开始移动   
    public const int CAN_MOVE = 6;
    public const int CAN_JUMP = 7;
}
