/*
 * Runs the player's car through a queued program of command ids. A SEND_MOVEID_LIST message fills
 * moveQueue and starts the move coroutine, which handles one id every carSpeed seconds. Id 0 sends
 * JUDGE_CAN_MOVE to the map with currentMapId, charatorDirection and currentMapPos, and ids 2 and
 * 3 turn the car. A CAN_MOVE message gives the destination the car tweens to, and CharatorObj
 * updates currentMapId as the car enters cells. MapPanel's isLastStep callback reads the queue to
 * tell whether the program has finished.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CharatorCtrl : CharactorBase
{
    /// <summary>
    /// The heading runs from 1 to 4. InitCarDirection maps 1, 2, 3 and 4 to z angles 270, 180, 90
    /// and 0. ContrlDirection raises it on a right turn and lowers it on a left turn, wrapping 4→1
    /// and 1→4.
    /// </summary>
    public int charatorDirection;
    public string currentMapId;
    public Vector3 currentMapPos;

    public Transform CharatorCar;//玩家小车
    public RectTransform RuningMaskPanel;//运行时的Mask，禁用其它功能
    public RectTransform MaskRect;//控制的Mask, 引导控制
    public RectTransform HandImg; 

    public GameObject Caution; //冲出侧面提示

    /// <summary>
    /// Holds the command ids still to run. JudgeLast reports true only when it is empty.
    /// </summary>
    private Queue<int> moveQueue = new Queue<int>();

    public float carSpeed;//小车运行速度

    /// <summary>
    /// One instance is refilled for every forward step. moveCor keeps the running coroutine so that
    /// Move can stop it.
    /// </summary>
    moveMsg movemsg;//发送移动消息
    Coroutine moveCor;//正在执行的移动协程
    void Awake()
    {
        //绑定事件
        Bind(CharatorEvent.SEND_MOVEID_LIST, CharatorEvent.CAN_MOVE, CharatorEvent.SEND_INIT_POS, CharatorEvent.CONTRL_MaskRect, CharatorEvent.INIT_CAR_DIRECTION, CharatorEvent.ACTIVE_CAUTION);
    }

    // Use this for initialization
    void Start()
    {
        // The subscription made here is removed in OnDestroy. MapPanel.instance must already exist
        // when Start runs.
        MapPanel.instance.isLastStep += JudgeLast;
        // The pause between commands and the move and rotate tweens all use this value, so each
        // command's tween lasts as long as the wait before the next command.
        carSpeed = 0.5f;//小车的运行速度

        //初始化玩家在地图上的位置
        currentMapId = "00";
        //初始化小车位置到map00的本地坐标位置
        currentMapPos = new Vector3(-0.89f, -4.7f, 0);

        movemsg = new moveMsg();

        //初始化小车朝向
        charatorDirection = 4;

        //获取Mask
        RuningMaskPanel = GameObject.FindWithTag("Canvas").transform.Find("RuningMaskPanel").GetComponent<RectTransform>();
        // These lookups replace any values set in the inspector. Each path must exist under the
        // object tagged Canvas, or the GetComponent call throws.
        MaskRect = GameObject.FindWithTag("Canvas").transform.Find("MaskRect").GetComponent<RectTransform>();
        HandImg = GameObject.FindWithTag("Canvas").transform.Find("GuidePanel/HandImg").GetComponent<RectTransform>();

    }

    bool JudgeLast()
    {
        // A command is dequeued before it runs, so this returns true while the last command is
        // still running.
        if(moveQueue.Count > 0)
        {
            return false;
        }
        return true;
    }
    

    //执行特定消息
    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {

            /// <summary>
            /// 收到MoveIdList
            /// </summary>
            case CharatorEvent.SEND_MOVEID_LIST:

                // The message must be a List<int>; any other type leaves moveList null.
                List<int> moveList = message as List<int>;
              
                Move(moveList);
                break;

            /// <summary>
            /// 字面理解  自己移动  误消息名。。。不更改了
            /// </summary>
            case CharatorEvent.CAN_MOVE:

                //接消息的时候转换类型
                movetoMsg tomsg = message as movetoMsg;

                //接收到消息，开始移动
                MoveTo(tomsg.DestVec);
                break;

            
            case CharatorEvent.SEND_INIT_POS:

                // The message must be a boxed Vector3, which becomes the car's local position.
                Vector3 initVec = (Vector3)message;

                CharatorCar.transform.localPosition = initVec;

                break;

            case CharatorEvent.CONTRL_MaskRect:

                //打开引导动画
                MaskRect.gameObject.SetActive(true);
                HandImg.gameObject.SetActive(true);

                Dispatch(AreaCode.UI, UIEvent.SET_GUIDE_BTN, 1);

                break;


            case CharatorEvent.INIT_CAR_DIRECTION:

                int dir = (int)message;

                InitCarDirection(dir);
                break;

            //冲出侧面提示
            case CharatorEvent.ACTIVE_CAUTION:


                int active = (int)message;
                // A value of 1 shows the caution 1.5 units right of and 4 units above the "New
                // Sprite" child. A value of 0 hides it, and other values change nothing.
                if(active == 1)
                {                   
                    Caution.gameObject.SetActive(true);
                    Caution.transform.position = new Vector3(transform.Find("New Sprite").transform.position.x + 1.5f, transform.Find("New Sprite").transform.position.y + 4, 0);
                }
                if (active == 0)
                {
                    Caution.gameObject.SetActive(false);
                }

                break;
        }
    }

    void InitCarDirection(int direction)
    {
        charatorDirection = direction;

        //朝上
        if (direction == 1)
        {
            // Direction 1 is 270°, 2 is 180°, 3 is 90° and 4 is 0°. Other values store the
            // direction but leave the rotation as it is.
            CharatorCar.transform.localEulerAngles = new Vector3(0, 0, 270);
        }
        if (direction == 2)
        {
            CharatorCar.transform.localEulerAngles = new Vector3(0, 0, 180);
        }


        if (direction == 3)
        {
            CharatorCar.transform.localEulerAngles = new Vector3(0, 0, 90);
        }


        if (direction == 4)
        {
            CharatorCar.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    //控制车头朝向
    void ContrlDirection(bool right)
    {
        if (right)
        {
            // Example: heading 4 turning right becomes 1, and heading 1 turning left becomes 4.
            if (charatorDirection < 4)
            {
                charatorDirection++;
            }
            else
                charatorDirection = 1;
        }
        else
        {
            if (charatorDirection > 1)
            {
                charatorDirection--;
            }
            else
                charatorDirection = 4;
        }
    }

    //移动画面
    void MoveTo(Vector3 vec)
    {
        // Once the game is over, CAN_MOVE messages are ignored. Otherwise SequenceTool receives
        // the offset from the car's local position to vec, tweened linearly over carSpeed.
        if (LevelCtrl.Instance.IsGameOver)
        {
            return;
        }

        //此处使用dotween 移动
        SequenceTool.AddBaseLocalMoveCar(CharatorCar.transform, vec - CharatorCar.transform.localPosition, carSpeed, Ease.Linear);
    }

    /// <summary>
    /// Each of these four coroutines slides the car along one axis at 5 local units per second, one
    /// step per frame, until it passes the target. The last step can overshoot by up to one frame's
    /// movement.
    /// </summary>
    IEnumerator XMinus(float posX)
    {
        while(CharatorCar.localPosition.x > posX)
        {
            CharatorCar.localPosition += new Vector3(-Time.deltaTime * 5, 0, 0);
            yield return new WaitForEndOfFrame();
        }        
    }

    IEnumerator YMinus(float posY)
    {
        while (CharatorCar.localPosition.y > posY)
        {
            CharatorCar.localPosition += new Vector3(0, -Time.deltaTime * 5, 0);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator YPlus(float posY)
    {
        while (CharatorCar.localPosition.y < posY)
        {
            CharatorCar.localPosition += new Vector3(0, Time.deltaTime * 5, 0);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator XPlus(float posX)
    {
        while (CharatorCar.localPosition.x < posX)
        {
            CharatorCar.localPosition += new Vector3(Time.deltaTime * 5, 0, 0);
            yield return new WaitForEndOfFrame();
        }
    }


    //接收移动指数列表
    void Move(List<int> moveList)
    {
        // Clearing first and stopping the running list makes a new list replace any pending
        // commands instead of appending to them.
        moveQueue.Clear();
        if (moveCor != null) StopCoroutine(moveCor);
        // While a program runs, the run mask is shown and the guide mask and hand are hidden.
        RuningMaskPanel.gameObject.SetActive(true);
        MaskRect.gameObject.SetActive(false);
        HandImg.gameObject.SetActive(false);

        for (int i = 0; i < moveList.Count; i++)
        {
            moveQueue.Enqueue(moveList[i]);
        }
        moveCor = StartCoroutine(move());
    }


    IEnumerator move()
    {
        // If the game ends, the loop stops and the remaining ids stay queued, so JudgeLast then
        // returns false.
        while (moveQueue.Count > 0 && !LevelCtrl.Instance.IsGameOver)
        {
            int moveId = moveQueue.Dequeue();

            // Only ids 0, 2 and 3 do anything. Any other id, such as 1, still costs one carSpeed
            // wait.
            switch (moveId)
            {
                //前进                
                case 0:
                    movemsg.Change(currentMapId, 1, charatorDirection, currentMapPos);
                    //先发消息，找到下一个格子的具体位置，更新小车移动位置，然后移动
                    Dispatch(AreaCode.MAP, MapEvent.JUDGE_CAN_MOVE, movemsg);
                    Dispatch(AreaCode.UI, UIEvent.HIGHLIGHTCODEMODULE, null);
                    break;

                //右转弯
                case 2:
                    ContrlDirection(true);
                    TurnRight();
                    Dispatch(AreaCode.UI, UIEvent.HIGHLIGHTCODEMODULE, null);
                    break;

                //左转弯
                case 3:
                    ContrlDirection(false);
                    TurnLeft();
                    Dispatch(AreaCode.UI, UIEvent.HIGHLIGHTCODEMODULE, null);
                    break;
            }

            // Every command, the last one included, is followed by this wait. JUDGE_IF_ON_DSTI is
            // therefore sent one carSpeed after the final command, and it is also sent when the
            // loop ends because the game is over.
            yield return new WaitForSeconds(carSpeed);
        }

        //用于发送停止火花消息
        Dispatch(AreaCode.MAP, MapEvent.JUDGE_IF_ON_DSTI, currentMapId);
    }

    /// <summary>
    /// 右转弯
    /// </summary>
    public void TurnRight()
    {
        if(CharatorCar.transform.localEulerAngles.z < 0)
        {
            CharatorCar.transform.localEulerAngles += new Vector3(0, 0, 360);
        }
        // The target is the current z minus 90; for example, from 180 the car rotates to 90.
        Vector3 allAngle = CharatorCar.transform.localEulerAngles + new Vector3(0,0,-90);
        turnRight(allAngle.z);
    }

    void turnRight(float rotaZ)
    {
        Vector3 vec = new Vector3(0f, 0f, rotaZ);
        // The rotation tween lasts carSpeed, and the coroutine's wait keeps the next command from
        // starting before it ends.
        CharatorCar.transform.DOLocalRotate(vec, carSpeed);
    }

    /// <summary>
    /// 左转弯
    /// </summary>
    public void TurnLeft()
    {
        // The target is the current z plus 90; for example, from 270 the car rotates to 360.
        Vector3 allAngle = CharatorCar.transform.localEulerAngles + new Vector3(0,0,90); 
        turnLeft(allAngle.z);
    }

    void turnLeft(float rotaZ)
    {
        Vector3 vec = new Vector3(0f, 0f, rotaZ);
        CharatorCar.transform.DOLocalRotate(vec, carSpeed);
    }

    /// <summary>
    /// 更改当前的id
    /// </summary>
    /// <param name="id"></param>
    public void SetCurrentId(string id,Vector3 pos)
    {
        // CharatorObj calls this when the car enters a cell trigger, and the next forward step
        // reports these values.
        currentMapId = id;
        currentMapPos = pos;
    }



    public override void OnDestroy()
    {
        base.OnDestroy();

        // This removes the callback added in Start.
        MapPanel.instance.isLastStep -= JudgeLast;
    }
}
