/*
 * Turns the blocks in the execute panel's content into a move list and highlights blocks as they
 * run. START_BTN reads each block's DragUnit and repeats its type Count times in RunList, which
 * goes to the character area. The block's Count is also kept in CodeModuleList. Each
 * HIGHLIGHTCODEMODULE glows the 1-based block at module and advances module once that block's
 * count is used up. CLEAR_CODE resets this state and destroys the blocks, DELETE_BTN adds a use
 * back to matching selector units, and AddBtnUnit creates a new block.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CodePanel : UIBase
{
    /// <summary>
    /// RunList has one entry per step, as the int value of the block type.
    /// </summary>
    public List<int> RunList;
    /// <summary>
    /// This holds one entry per block and is decremented while that block is highlighted.
    /// </summary>
    public List<int> CodeModuleList;
    RectTransform content;
    RectTransform SelectPanelContent;
    /// <summary>
    /// This is the 1-based index of the block being highlighted; it is reset to 1 by StartMove and
    /// clearCode.
    /// </summary>
    int module = 1;
    void Awake()
    {
        Bind(new int[] { UIEvent.START_BTN, UIEvent.CLEAR_CODE, UIEvent.DELETE_BTN, UIEvent.HIGHLIGHTCODEMODULE });
    }
    void Start()
    {
        RunList = new List<int>();
        CodeModuleList = new List<int>();
        content = GameObject.FindGameObjectWithTag("ExecutePanel").transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        SelectPanelContent = GameObject.FindWithTag("SelectPanel").transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();

    }

    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {
            case UIEvent.START_BTN:
                StartMove();
                break;
            case UIEvent.CLEAR_CODE:
                clearCode();
                break;
            case UIEvent.DELETE_BTN:
                int type = (int)message;
                DeleteBtn(type);
                break;
            case UIEvent.HIGHLIGHTCODEMODULE:
                // Highlighting happens before the count check, so a block with count n is
                // highlighted n times. For example, counts [2,1] give: event 1 highlights block 1
                // (2→1), event 2 highlights it again and moves module to 2, and event 3 highlights
                // block 2. A count of 0 never advances module, and an event after the last block
                // indexes out of range.
                HighCodeModule(module);
                if (CodeModuleList[module-1] == 1)
                {
                    module = module + 1;
                }
                else if (CodeModuleList[module - 1] > 1)
                {
                    CodeModuleList[module - 1] = CodeModuleList[module - 1] - 1;
                }
                break;

        }
    }


    /// <summary>
    /// 读取代码模块时  改变当前变量的颜色和大小
    /// </summary>
    /// <param name="module"></param>
    private void HighCodeModule(int module)
    {
       


        for (int i = 0; i < content.transform.childCount; i++)
        {
            // The previous block gets the normal sprite at 365x110, and the current one glows at
            // 411x152. Older blocks were already reset on their own turn. An empty content skips
            // the loop.
            if(module > 1) {
                content.transform.GetChild(module - 2).Find("bgImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/daimakuang");
                content.transform.GetChild(module - 2).Find("bgImg").GetComponent<RectTransform>().sizeDelta = new Vector2(365, 110);
            }
           
            content.transform.GetChild(module - 1).Find("bgImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/kuang_faguang");
            content.transform.GetChild(module - 1).Find("bgImg").GetComponent<RectTransform>().sizeDelta = new Vector2(411, 152);
        }
    }
    private void DeleteBtn(int type)
    {
        for (int i = 0; i < SelectPanelContent.childCount; i++)
        {
            // The scan stops at the first child without a SelectDirectionUnit, so later children
            // are not checked.
            if (SelectPanelContent.transform.GetChild(i).GetComponent<SelectDirectionUnit>() == null) { return; }
            if ((int)SelectPanelContent.transform.GetChild(i).GetComponent<SelectDirectionUnit>().directionId == type)
            {

                // Every matching unit gets PlusCount, so duplicate direction ids are each
                // incremented.
                SelectPanelContent.transform.GetChild(i).GetComponent<SelectDirectionUnit>().PlusCount();


            }
        }
    }

    void clearCode()
    {
        RunList.Clear();
        CodeModuleList.Clear();
        module = 1;
        for (int i = 0; i < content.transform.childCount; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and the child
            // indices stay valid throughout this loop.
            Destroy(content.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 小车开始运动
    /// </summary>
    private void StartMove() {

        // Both lists are rebuilt from scratch, so pressing start again does not append. For
        // example, forward×2 followed by right×1 gives CodeModuleList [2,1] and RunList
        // [forward,forward,right].
        RunList.Clear();
        CodeModuleList.Clear();
        module = 1;
        for (int i = 0; i < content.transform.childCount; i++)
        {

            GameObject cube = content.transform.GetChild(i).gameObject;
            CodeModuleList.Add(cube.GetComponent<DragUnit>().Count);
            for (int j = 0; j < cube.GetComponent<DragUnit>().Count; j++)
            {

                RunList.Add((int)cube.GetComponent<DragUnit>().type);
            }

        }
        Dispatch(AreaCode.CHARACTOR, CharatorEvent.SEND_MOVEID_LIST, RunList);
        // SetSteps receives the block count, 2 in the example above, not RunList's length of 3.
        LevelCtrl.Instance.SetSteps(content.transform.childCount);
    }
    public void AddBtnUnit(btnEnum btnenum)
    {
        GameObject newBtn = Instantiate(Resources.Load<GameObject>("prefabs/btn1"));
        newBtn.transform.parent = GameObject.FindGameObjectWithTag("ExecutePanel").transform.Find("Scroll View/Viewport/Content").transform;
        // Assigning transform.parent keeps the world transform, which can change the local scale,
        // so it is reset to 1.
        newBtn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);


        // An enum value outside these four cases leaves the prefab's default sprite, type and
        // Count.
        switch (btnenum)
        {
            //前进
            case btnEnum.forwordBtn:
                newBtn.transform.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_shang");
                newBtn.GetComponent<DragUnit>().type = btnenum;
                newBtn.GetComponent<DragUnit>().Count =1;
                break;
            case btnEnum.backBtn:
                newBtn.transform.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_xia");
                newBtn.GetComponent<DragUnit>().type = btnenum;
                newBtn.GetComponent<DragUnit>().Count = 1;
                break;
            case btnEnum.rightBtn:
                newBtn.transform.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_you");
                newBtn.GetComponent<DragUnit>().type = btnenum;
                newBtn.GetComponent<DragUnit>().Count = 1;
                break;
            case btnEnum.leftBtn:
                newBtn.transform.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_zuo");
                newBtn.GetComponent<DragUnit>().type = btnenum;
                newBtn.GetComponent<DragUnit>().Count = 1;
                break;

        }
    }
}
