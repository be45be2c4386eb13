using UnityEngine;

public class EditorMap : MonoBehaviour{

    [SerializeField]
    //0 障碍
    //1 白
    //2 黄
    //3 蓝
    //4 小车朝上
    //5 小车朝左
    //6 小车朝下
    //7 小车右
    //8 遥控器
    //9 炸弹
    //10 电池
    //11 下一个文字游戏
    public int[,] mapInt;

    void Start()
    {
        // Allocated at Start and filled with 0, so any values set before Start are replaced.
        mapInt = new int[6, 6];
    }
}
