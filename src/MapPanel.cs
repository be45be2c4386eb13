/*
 * Builds the level grid and judges each move on it. InitBaseMap and InitPropMap parse strings of
 * rows split by '-' and cells split by ',' into baseMap and propMap. They also spawn a MapUnit
 * object per cell under the children "base" and "prop", named by row and column digits.
 * JudgeCanMove reads a two-digit cell id and a direction from a moveMsg, checks the target cell
 * for the grid edge, walkable ground, bombs and trophies, hides collected props, and either
 * dispatches CAN_MOVE with the new position or ends the game. Wins go through the isLastStep
 * delegate, and losses go through GameLose, which LevelCtrl.IsGameOver limits to one report per
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapPanel : MapBase
{
    /// <summary>
    /// 单例
    /// </summary>
    public static MapPanel instance;


    public MapPanel() { }
    /// <summary>
    /// 获取地图信息
    /// </summary>
    void Awake()
    {
        instance = this;
        // Registers with MapManager through MapBase.Bind. BEGIN_GUIDE is not in the list, so this
        // panel never receives it.
        Bind(MapEvent.INIT_BASE_MAP, MapEvent.INIT_PROP_MAP, MapEvent.JUDGE_CAN_MOVE, MapEvent.CLEAR_MAP,MapEvent.AGAIN_GUIDE, MapEvent.JUDGE_IF_ON_DSTI);
    }

    /// <summary>
    /// Both panels are set in the Inspector and only switched on here: resultPanel by over,
    /// LosePanel by GameLose.
    /// </summary>
    public GameObject resultPanel;//注入结果面板
    public GameObject LosePanel;//注入失败面板

    /// <summary>
    /// Both grids are indexed [row, column]. Row i comes from the first digit of a unit id and
    /// column j from the second.
    /// </summary>
    private int[,] propMap;//道具地图宽高
    private int[,] baseMap;//基地图宽高

    /// <summary>
    /// GameOver invokes this with no fallback, so another component must assign it before the car
    /// can reach a trophy.
    /// </summary>
    public IsLastStep isLastStep;//注入判断

    /// <summary>
    /// One instance, created in Start, is changed and sent for every CAN_MOVE, so receivers all get
    /// the same object.
    /// </summary>
    private movetoMsg movetomsg;//创建引导信息消息对象

    void Start()
    {
        movetomsg = new movetoMsg();
    }
    /// <summary>
    /// 执行到达终点后的判断条件
    /// </summary>
    public delegate bool IsLastStep();

    /// <summary>
    /// 执行响应结果
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="message"></param>
    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {
            case MapEvent.INIT_BASE_MAP://初始化基地图
                // LevelCtrl sends level.BaseMapInt here. The game-over flag is also cleared so the
                // rebuilt map can end again.
                InitBaseMap(message.ToString());
                LevelCtrl.Instance.IsGameOver = false;
                break;
            case MapEvent.INIT_PROP_MAP://初始化道具图
                InitPropMap(message.ToString());
                break;
            case MapEvent.JUDGE_CAN_MOVE://当执行进行移动逻辑时候，判断是否可以移动
                // With `as`, a message of another type becomes null, and JudgeCanMove then fails
                // when it reads the id.
                moveMsg msg = message as moveMsg;
                JudgeCanMove(msg);
                break;
            case MapEvent.CLEAR_MAP://清除地图
                clearMap();
                break;
            case MapEvent.AGAIN_GUIDE://再次指引
                AgainGuide();
                break;

            case MapEvent.JUDGE_IF_ON_DSTI:
                LastStepJuage(message.ToString());
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reports loss 1 if no prop child has the given name, or if a matching child's propType is
    /// anything other than 5. For example, "24" on a trophy passes and "24" on a chest fails.
    /// </summary>
    private void LastStepJuage(string id)
    {
        bool isHaveLast = false;

        GameObject prop = transform.Find("prop").gameObject;

        for (int i = 0; i < prop.transform.childCount; i++)
        {
            if (prop.transform.GetChild(i).name == id)
            {
                isHaveLast = true;//判断这个子点存在

                if (prop.transform.GetChild(i).GetComponent<MapUnit>().propType != 5)
                {
                    GameLose(1);
                }
            }
        }

        if (!isHaveLast)
        {
            GameLose(1);
        }
    }

    /// <summary>
    ///再次指引功能列表，再次显示可以用的步数
    /// </summary>
    private void AgainGuide()
    {
        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE, null);
        // "33" is the prop at row 3, column 3; showing it again undoes DisabeleProp after a guided
        // run.
        transform.Find("prop/33").gameObject.SetActive(true);
    }

    private void clearMap()
    {
        GameObject prop = transform.Find("prop").gameObject;
        // Destroy is deferred until the end of the frame, so childCount stays the same while this
        // loop runs and every child is reached.
        for (int i = 0; i < prop.transform.childCount; i++)
        {
            Destroy(prop.transform.GetChild(i).gameObject);
        }

        GameObject baseObj = transform.Find("base").gameObject;
        for (int i = 0; i < baseObj.transform.childCount; i++)
        {
            Destroy(baseObj.transform.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// 判断地面是否移动
    /// </summary>
    /// <param name="msg"></param>
    private void JudgeCanMove(moveMsg msg)
    {
        // The id must have at least two characters, and both must be digits. For example, "23"
        // gives i = 2 and j = 3. Only single-digit rows and columns can be addressed.
        char[] idChars = msg.mapUnitId.ToCharArray();

        //根据id的两位数字确定坐标i和j
        int i = System.Convert.ToInt32(idChars[0].ToString());
        int j = System.Convert.ToInt32(idChars[1].ToString());

        int direction = msg.direction;

        Vector3 vector = msg.currentMapPos;

        // Direction 1 adds 1 to j (right, +1.77 on x), 2 adds 1 to i (down, −1.77 on y), 3
        // subtracts 1 from j (left) and 4 subtracts 1 from i (up). Any other value does nothing.
        switch (direction)
        {
            //向右移动
            case 1:

                //超出地图边界则判定游戏失败
                if (j + 1 > 5)
                {
                    // Indexes 0 to 5 pass the edge test, so baseMap and propMap need at least 6
                    // rows and 6 columns, or an in-range cell can still be out of the array.
                    Debug.Log("超出地图边界");
                    GameLose(4);
                    return;
                }

                //判断下一个地块我是否能走，毕竟可能掉坑
                if (baseMap[i, j + 1] == 4 || baseMap[i, j + 1] == 5 || baseMap[i, j + 1] == 6)
                {
                    //如果判断我是进入了一个道具的话，那这个道具要消失，除了塔楼和炸弹

                    if (propMap[i, j + 1] > 0 && propMap[i, j + 1] != 3 && propMap[i, j + 1] != 4)
                    {
                        // An int plus a string concatenates: i = 2 and j + 1 = 4 give "24", the
                        // name InstanPropUnit gave that cell. Towers (3) and bombs (4) stay
                        // visible.
                        DisabeleProp(i + (j + 1).ToString());
                    }

                    //如果进入了奖杯对象
                    if (propMap[i, j + 1] == 5)
                    {
                        // After a trophy, CAN_MOVE is still sent below, so the car moves onto it
                        // while GameOver decides the result.
                        GameOver();

                        //如果进入了炸弹的话
                    }
                    else if (propMap[i, j + 1] == 4)
                    {
                        // A bomb returns early, so no CAN_MOVE is sent and the car stays put.
                        GameLose(2);
                        return;
                    }
                    //发送引导信息给选择面板
                    movetomsg.Change(true, vector + new Vector3(1.77f, 0, 0));
                    Dispatch(AreaCode.CHARACTOR, CharatorEvent.CAN_MOVE, movetomsg);
                    
                }
                else
                {
                    //如果进入了墙壁，那么就判定游戏输了
                    GameLose(3);
                }

                break;

            case 2:

                //超出地图边界则判定游戏失败
                if (i + 1 > 5)
                {
                    Debug.Log("超出地图边界");
                    GameLose(4);
                    return;
                }

                //判断下一个地块我是否能走，毕竟可能掉坑
                if (baseMap[i + 1, j] == 4 || baseMap[i + 1, j] == 5 || baseMap[i + 1, j] == 6)
                {
                    //如果判断我是进入了一个道具的话，那这个道具要消失，除了塔楼和炸弹
                    if (propMap[i + 1, j] > 0 && propMap[i + 1, j] != 3 && propMap[i + 1, j] != 4)
                    {
                        // Evaluated left to right: (i + 1) is added as an int and then joined to
                        // the string. For example, i = 2 and j = 4 give "34".
                        DisabeleProp(i + 1 + j.ToString());
                    }

                    //如果进入了奖杯对象
                    if (propMap[i + 1, j] == 5)
                    {
                        Debug.Log("到达终点");
                        GameOver();

                        //如果进入了炸弹的话
                    }
                    else if (propMap[i + 1, j] == 4)
                    {
                        GameLose(2);
                        return;
                    }
                    //发送引导信息给选择面板
                    movetomsg.Change(true, vector + new Vector3(0, -1.77f, 0));
                    Dispatch(AreaCode.CHARACTOR, CharatorEvent.CAN_MOVE, movetomsg);

                }
                else
                {
                    //如果进入了墙壁，那么就判定游戏输了
                    GameLose(3);
                }

                break;

            case 3:

                //超出地图边界则判定游戏失败
                if (j - 1 < 0)
                {
                    Debug.Log("超出地图边界");
                    GameLose(4);
                    return;
                }

                //判断下一个地块我是否能走，毕竟可能掉坑
                if (baseMap[i, j - 1] == 4 || baseMap[i, j - 1] == 5 || baseMap[i, j - 1] == 6)
                {
                    //如果判断我是进入了一个道具的话，那这个道具要消失，除了塔楼和炸弹
                    if (propMap[i, j - 1] > 0 && propMap[i, j - 1] != 3 && propMap[i, j - 1] != 4)
                    {
                        // i = 2 and j = 4 give "2" + "3" = "23".
                        DisabeleProp(i + (j - 1).ToString());
                    }
                    //如果进入了奖杯对象
                    if (propMap[i, j - 1] == 5)
                    {
                        Debug.Log("到达终点");
                        GameOver();

                        //如果进入了炸弹的话
                    }
                    else if (propMap[i, j - 1] == 4)
                    {
                        GameLose(2);
                        return;
                    }


                    //发送引导信息给选择面板
                    movetomsg.Change(true, vector + new Vector3(-1.77f, 0, 0));
                    Dispatch(AreaCode.CHARACTOR, CharatorEvent.CAN_MOVE, movetomsg);
                }
                else
                {
                    //如果进入了墙壁，那么就判定游戏输了
                    GameLose(3);
                }

                break;

            case 4:

                //超出地图边界则判定游戏失败
                if (i - 1 < 0)
                {
                    Debug.Log("超出地图边界");
                    GameLose(4);
                    return;
                }

                //判断下一个地块我是否能走，毕竟可能掉坑
                if (baseMap[i - 1, j] == 4 || baseMap[i - 1, j] == 5 || baseMap[i - 1, j] == 6)
                {
                    //如果判断我是进入了一个道具的话，那这个道具要消失，除了塔楼和炸弹
                    if (propMap[i - 1, j] > 0 && propMap[i - 1, j] != 3 && propMap[i - 1, j] != 4)
                    {
                        // (i − 1) is computed first and then joined: i = 2 and j = 4 give "14".
                        DisabeleProp(i - 1 + j.ToString());

                    }
                    //如果进入了奖杯对象
                    if (propMap[i - 1, j] == 5)
                    {
                        Debug.Log("到达终点");
                        GameOver();

                        //如果进入了炸弹的话
                    }
                    else if (propMap[i - 1, j] == 4)
                    {
                        GameLose(2);
                        return;
                    }

                    //发送引导信息给选择面板
                    movetomsg.Change(true, vector + new Vector3(0, 1.77f, 0));
                    Dispatch(AreaCode.CHARACTOR, CharatorEvent.CAN_MOVE, movetomsg);
                }
                else
                {
                    //如果进入了墙壁，那么就判定游戏输了
                    GameLose(3);
                }
                break;
        }

    }

    private void DisabeleProp(string id)
    {
        // Cells with prop code 0 get no object, so Find returns null for them and nothing is
        // hidden.
        if (transform.Find("prop/" + id) != null)
        {
            transform.Find("prop/" + id).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 游戏结束,当看到行进条件满的时候
    /// </summary>
    private void GameOver()
    {
        
        //判断是否是最后一步
        if (!isLastStep.Invoke())
        {
            // Reaching a trophy when isLastStep returns false becomes loss 6 after half a second,
            // which gives the move time to play first.
            StartCoroutine(notLastStepLose());
            return;
        }

        StartCoroutine(over());

        // The win sound plays at once, but the result panel waits two seconds in over.
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_BG_AUDIO, "win");//发送音效

    }

    //未在最后一步到达终点，判定失败
    IEnumerator notLastStepLose()
    {
        yield return new WaitForSeconds(0.5f);
        GameLose(6);
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    private void GameLose(int loseId)
    {
        // Only the first loss in a level shows the panel and is reported. Later calls, such as
        // several failed checks in LastStepJuage, are ignored until IsGameOver is cleared.
        if (!LevelCtrl.Instance.IsGameOver)
        {
            LosePanel.gameObject.SetActive(true);
            //游戏失败结算结果出口
            Dispatch(AreaCode.UI, UIEvent.GAMELOSE, loseId);

            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_BG_AUDIO, "fail");
            LevelCtrl.Instance.IsGameOver = true;
        }
    }

    /// <summary>
    /// 控制遮罩层
    /// </summary>
    /// <returns></returns>
    IEnumerator ContrlMaskRect()
    {
        yield return new WaitForSeconds(1);
        Dispatch(AreaCode.CHARACTOR, CharatorEvent.CONTRL_MaskRect, null);
    }

    /// <summary>
    /// 控制游戏结束
    /// </summary>
    /// <returns></returns>
    IEnumerator over()
    {
        // The delay lets the last move play out before the result panel appears and GAMEOVER is
        // sent to the UI.
        yield return new WaitForSeconds(2);
        resultPanel.gameObject.SetActive(true);

        Dispatch(AreaCode.UI, UIEvent.GAMEOVER, null);
    }

    /// <summary>
    /// 初始化道具地图
    /// </summary>
    /// <param name="str"></param>
    private void InitPropMap(string str)
    {

        // For example, "4,4-0,5" gives a 2×2 grid. The array is made square from the row count, so
        // a row with more cells than there are rows throws, and Convert.ToInt32 throws on a
        // non-numeric cell.
        string[] strPropArray = str.Split('-');//去除“-”
        propMap = new int[strPropArray.Length, strPropArray.Length];//设置道具地图的宽高
        for (int i = 0; i < strPropArray.Length; i++)
        {
            string[] cells = strPropArray[i].Split(',');//去除“，”

            for (int j = 0; j < cells.Length; j++)
            {
                // The cell is stored as [row, column], but the spawn call below takes the column
                // first.
                propMap[i, j] = System.Convert.ToInt32(cells[j]);

                //根据不同道具生成不同对象
                InstanPropUnit(j, i, cells[j]);
            }
        }
    }

    /// <summary>
    /// 生成道具趴图
    /// </summary>
    /// <param name="column">列数</param>
    /// <param name="row">行数</param>
    /// <param name="str">“0”为空白趴图，其他为地块</param>
    private void InstanPropUnit(int column, int row, string str)
    {
        //实例化道具趴图预设体
        GameObject go_mapUnit = Resources.Load<GameObject>("prefabs/mapUnit");

        // "0" means no prop, so those cells get no object. DisabeleProp and LastStepJuage rely on
        // that absence.
        if (str != "0")
        {
            GameObject go = Instantiate(go_mapUnit);
            //指定所属关系
            go.transform.parent = transform.Find("prop");

            //设定坐标等信息
            go.transform.localPosition = new Vector3(-4.43f + column * 1.77f, 4.15f - 1.77f * row, 0);
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

            // Props draw at sorting order 11. Base tiles are not given an order here and keep the
            // prefab's.
            go.GetComponent<SpriteRenderer>().sortingOrder = 11;

            // Row then column digits, e.g. row 3 and column 3 give "33". These names are what
            // DisabeleProp, AgainGuide and LastStepJuage look up.
            go.GetComponent<MapUnit>().unitPosId = row.ToString() + column.ToString();
            go.transform.name = row.ToString() + column.ToString();

            //根据不同的道具，设定不同的周围信息
            switch (str)
            {
                case "1"://小宝箱
                    go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/baoxiang");
                    go.GetComponent<MapUnit>().propType = 1;
                    break;
                case "2"://电表
                    go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/dianbiao");
                    go.GetComponent<MapUnit>().propType = 2;
                    break;
                case "3"://小塔楼
                    go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/loufang");
                    go.GetComponent<MapUnit>().propType = 3;
                    break;
                case "4"://炸弹
                    go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/luzhang");
                    go.GetComponent<MapUnit>().propType = 4;
                    break;
                case "5"://奖杯
                    go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/zhongdianbiaozhi");
                    go.GetComponent<MapUnit>().propType = 5;
                    // Starts the endless bobbing animation that MapUnit runs on trophies.
                    go.GetComponent<MapUnit>().propAnim();
                    break;
                case "6"://终点
                    go.GetComponent<SpriteRenderer>().sprite = null;
                    go.GetComponent<MapUnit>().propType = 6;
                    // Code 6 has no sprite; its local position is sent to the character area as
                    // the starting point.
                    Dispatch(AreaCode.CHARACTOR, CharatorEvent.SEND_INIT_POS, go.transform.localPosition);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 减除字符串信息初始化基地图
    /// </summary>
    /// <param name="str"></param>
    private void InitBaseMap(string str)
    {
        // Same format and size rules as InitPropMap. The base map must be built before any move
        // check can read it.
        string[] strbaseArray = str.Split('-');//去除“-”
        baseMap = new int[strbaseArray.Length, strbaseArray.Length];
        for (int i = 0; i < strbaseArray.Length; i++)
        {
            string[] cells = strbaseArray[i].Split(',');//去除“，”

            for (int j = 0; j < cells.Length; j++)
            {
                baseMap[i, j] = System.Convert.ToInt32(cells[j]);

                //根据不同基地图块生成不同地块
                InstanBaseUnit(j, i, cells[j]);
            }
        }
    }

    /// <summary>
    /// 生成基地图块
    /// </summary>
    /// <param name="column">列数</param>
    /// <param name="row">行数</param>
    /// <param name="str"></param>
    private void InstanBaseUnit(int column, int row, string str)
    {
        //实例化基地图趴图预设体
        GameObject go_mapUnit = Resources.Load<GameObject>("prefabs/mapUnit");
        // Unlike props, a base tile is created for every cell, including "0".
        GameObject go = Instantiate(go_mapUnit);
        //指定所属关系
        go.transform.parent = transform.Find("base");

        //设定坐标等信息
        go.transform.localPosition = new Vector3(-4.43f + column * 1.77f, 4.15f - 1.77f * row, 0);
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);

        go.GetComponent<MapUnit>().unitPosId = row.ToString() + column.ToString();
        go.transform.name = row.ToString() + column.ToString();

        //根据不同的道具，设定不同的周围信息
        switch (str)
        {
            case "0"://小草地皮2
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/caoping2");
                break;
            case "1"://小草地皮1
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/caoping1");
                break;
            case "2"://荷叶1
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/hemian1");
                break;
            case "3"://荷叶2
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/hemian2");
                break;
            case "4"://地面
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/dimian");
                // Only ground (4) sets canMove, but JudgeCanMove reads the codes in baseMap, not
                // this field.
                go.GetComponent<MapUnit>().canMove = 1;
                break;
            case "5"://土堆
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/shitoudi4");
                break;
            case "6"://土坑
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("texture/shitoudi5");
                break;
            default:
                break;
        }

    }
}
