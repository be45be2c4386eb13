using UnityEngine;

public class LevelManager : ManagerBase
{
    /// <summary>
    /// 实例
    /// </summary>
    public static LevelManager Instance;
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        //初始化单例对象
        Instance = this;
    }
}
