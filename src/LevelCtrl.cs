/*
 * Drives one level from the level events it binds. On INIT_MAP it looks up the level data by id,
 * dispatches the base map, prop map and car direction to the map and character areas, shows the
 * mask and win-condition panel, and sets up the command buttons. BEGIN_TIMING records a start
 * time, and SetSteps records a step count, which IsAddTimeStar and IsAddStepStar later compare
 * with the level's star limits. Start caches the UI references by path under the tagged canvas, so
 * INIT_MAP must arrive after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCtrl : LevelBase
{
    /// <summary>
    /// 实例
    /// </summary>
    public static LevelCtrl Instance;

    private Canvas canvas;               //canvas 
    private RectTransform MaskRect;      //遮罩  
    private RectTransform WinConditionPanel;//获胜面板

    private RectTransform forwordBtn;     
    private RectTransform rightBtn;       
    private RectTransform leftBtn;        
    private RectTransform twoBtn;         
    private RectTransform threeBtn;       
    private RectTransform fourBtn;        
    private RectTransform fiveBtn;

    private RectTransform GuidePanel;

    private float startTime;//开始计时

    public bool IsGameOver;//游戏是否结束

    private Level level;//当前等级的属性

    private int Steps;//当前消耗的步数

    private int currentLevel;//当前关卡

     /// <summary>
     /// 当前关卡
     /// </summary>
    public int CurrentLevel 
    {
        get 
        { 
            return currentLevel; 
        }
        set 
        { 
            currentLevel = value; 
        }
    }

    public int enterLevel;//进入select界面查看的最高等级

    private int completeLevel;//完成的最高等级

    /// <summary>
    /// 解锁到第几关
    /// </summary>
    public int CompleteLevel
    {
        get
        {
            completeLevel = PlayerPrefs.GetInt("completeLevel");
            return completeLevel;
        }
        set
        {
            completeLevel = value;
            PlayerPrefs.SetInt("completeLevel", completeLevel);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        //初始化单例对象
        Instance = this;

        // Four codes are registered, but Execute's switch acts only on INIT_MAP and BEGIN_TIMING;
        // GET_LEVEL and SET_LEVEL reach the default branch.
        Bind(LevelEvent.INIT_MAP, LevelEvent.GET_LEVEL, LevelEvent.SET_LEVEL, LevelEvent.BEGIN_TIMING);
    }

    /// <summary>
    /// 获取面板组件
    /// </summary>
    void Start()
    {
        IsGameOver = false;

        // Needs a GameObject tagged "Canvas". Transform.Find returns null for a missing path, so a
        // renamed panel makes the GetComponent call after it throw.
        canvas = GameObject.FindWithTag("Canvas").GetComponent<Canvas>();
        MaskRect = canvas.transform.Find("MaskRect").GetComponent<RectTransform>();
        WinConditionPanel = canvas.transform.Find("WinConditionPanel").GetComponent<RectTransform>();

        forwordBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/forwordBtn").GetComponent<RectTransform>();
        rightBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/rightBtn").GetComponent<RectTransform>();
        leftBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/leftBtn").GetComponent<RectTransform>();
        twoBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/twoBtn").GetComponent<RectTransform>();
        threeBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/threeBtn").GetComponent<RectTransform>();
        fourBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/fourBtn").GetComponent<RectTransform>();
        fiveBtn = canvas.transform.Find("mainPanel/codePanel/SelectPanel/Scroll View/Viewport/Content/fiveBtn").GetComponent<RectTransform>();

        GuidePanel = canvas.transform.Find("GuidePanel").GetComponent<RectTransform>();

        // Resets the level to 1 each time the scene starts.
        CurrentLevel = 1;

        // Sets only the field, not PlayerPrefs, so the CompleteLevel getter still returns the
        // saved value.
        completeLevel = 0;
    }

    private void Update()
    {
        // GetKey stays true for every frame the key is held; the first such frame quits.
        if(Input.GetKey(KeyCode.Escape))
        { Application.Quit(); }
    }

    /// <summary>
    /// 接受到Area指定的消息
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="message"></param>
    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);

        switch (eventCode)
        {
            case LevelEvent.INIT_MAP:
                // The message must be a boxed int; any other type throws an InvalidCastException
                // when unboxed.
                int id = (int)message;
                Dispatch(AreaCode.UI, UIEvent.START_GUIDE, id);
                InitGetMap(id);
                SetPanel();
                SetCodePanel(id);
                // Cleared again here, not only in Start, so a replayed level can end again;
                // MapPanel.GameLose checks this flag before it reports a loss.
                IsGameOver = false;
                break;
            case LevelEvent.BEGIN_TIMING:
                // realtimeSinceStartup keeps counting while Time.timeScale is 0, so pauses count
                // toward the time limit.
                startTime = Time.realtimeSinceStartup;
                break;
            default:
                break;
        }
    }

    //设置功能列表显示
    private void SetCodePanel(int id)
    {
        // Level 1 hides the counters, gives the three direction buttons a count of 4 and hides the
        // number buttons. Any id above 1 shows everything and calls Init. An id of 0 or less
        // changes nothing.
        if (id == 1)
        {
            forwordBtn.transform.Find("countImg").gameObject.SetActive(false);
            rightBtn.transform.Find("countImg").gameObject.SetActive(false);
            leftBtn.transform.Find("countImg").gameObject.SetActive(false);

            forwordBtn.GetComponent<SelectDirectionUnit>().InitCount = 4;
            rightBtn.GetComponent<SelectDirectionUnit>().InitCount = 4;
            leftBtn.GetComponent<SelectDirectionUnit>().InitCount = 4;

            twoBtn.gameObject.SetActive(false);
            threeBtn.gameObject.SetActive(false);
            fourBtn.gameObject.SetActive(false);
            fiveBtn.gameObject.SetActive(false);
        }
        else if (id > 1)
        {
            forwordBtn.transform.Find("countImg").gameObject.SetActive(true);
            rightBtn.transform.Find("countImg").gameObject.SetActive(true);
            leftBtn.transform.Find("countImg").gameObject.SetActive(true);

            forwordBtn.GetComponent<SelectDirectionUnit>().Init();
            rightBtn.GetComponent<SelectDirectionUnit>().Init();
            leftBtn.GetComponent<SelectDirectionUnit>().Init();

            twoBtn.gameObject.SetActive(true);
            threeBtn.gameObject.SetActive(true);
            fourBtn.gameObject.SetActive(true);
            fiveBtn.gameObject.SetActive(true);
        }


    }

    //设置面板显示
    private void SetPanel()
    {
        MaskRect.gameObject.SetActive(true);                  //遮罩
        WinConditionPanel.gameObject.SetActive(true);//胜利条件框    
    }

    //初始化基地图和道具图
    private void InitGetMap(int id)
    {
        // The key is the id as a string, e.g. 3 becomes "3". If it is missing, level stays null
        // and the next line throws.
        ReadInfo.GetLevel.TryGetValue(id.ToString(), out level);//获取关卡信息
        Dispatch(AreaCode.MAP, MapEvent.INIT_BASE_MAP, level.BaseMapInt);//初始化地图地块
        Dispatch(AreaCode.MAP, MapEvent.INIT_PROP_MAP, level.PropMapInt);//初始化道具图
        Dispatch(AreaCode.CHARACTOR, CharatorEvent.INIT_CAR_DIRECTION, level.initDirection);

        // Resets the guide panel's button and chat indexes each time a map is built.
        GuidePanel.GetComponent<GuidePanel>().btn_i = 0;
        GuidePanel.GetComponent<GuidePanel>().chatId = 1;

    }

    /// <summary>
    /// 判断是否在规定时间内完成
    /// </summary>
    /// <returns></returns>
    public bool IsAddTimeStar()
    {
        // A limit of 0 turns the check off, so the star is always earned. With AddStarTime 30, 30
        // seconds elapsed still earns it, because the test is strictly greater, while 42 seconds
        // does not.
        if (level.AddStarTime != 0 && Time.realtimeSinceStartup - startTime > level.AddStarTime)
        {
            return false;
        }
        else
        {
            return true;
        }
        
    }

    /// <summary>
    /// 判断是否是最少步数
    /// </summary>
    /// <returns></returns>
    public bool IsAddStepStar()
    {
        // Same rule for steps: with AddStarStep 10, 10 steps earn the star and 11 do not. Steps
        // keeps the last value passed to SetSteps and is not reset on INIT_MAP.
        if (level.AddStarStep != 0 && Steps > level.AddStarStep)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    /// <summary>
    /// 设置步数
    /// </summary>
    /// <param name="steps"></param>
    public void SetSteps(int steps)
    {
        Steps = steps;
    }

}
