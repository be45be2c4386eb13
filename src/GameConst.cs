using UnityEngine;

public class GameConst
{
    public const int NickLevel = 1;//chatTxt1 的新手关卡

    public const int ShaorenLevel = 2;//chatTxt2 的关卡
}
