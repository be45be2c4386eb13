/*
 * Shows short coloured toast messages. A PROMPT_MSG carrying a PromptMsg sets the text and colour,
 * and a coroutine fades the text in, holds it, then fades it out. PromptMsg is a plain holder for
 * text and colour, and Change lets one instance be reused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PromptMsg
{
    // 文本
    public string Text;
    // 文本颜色
    public Color color;

    public PromptMsg()
    {
    }
    public PromptMsg(string text,Color color)
    {
        this.Text = text;
        this.color = color;
    }

    public void Change(string text, Color color)
    {
        this.Text = text;
        this.color = color;
    }
}

public class PromptPanel : UIBase
{
    [SerializeField, Range(0, 3)]
    private float showTime = 1;

    private Text txt;
    private CanvasGroup cg;
    private float timer;
    private Coroutine promptCor;

    private void Awake()
    {
        Bind(UIEvent.PROMPT_MSG);
    }

    
    public override void Execute(int eventCode, object message)
    {
        switch (eventCode)
        {
            case UIEvent.PROMPT_MSG:

                PromptMsg promptmsg = message as PromptMsg;
                promptMessage(promptmsg.Text, promptmsg.color);
             break;
             default:
             break;
        }
       
    }

    void Start()
    {
        txt = transform.Find("Text").GetComponent<Text>();
        cg = transform.Find("Text").GetComponent<CanvasGroup>();
    }
    /// <summary>
    /// A new message stops any running animation and resets alpha and timer, so the toast restarts
    /// from invisible.
    /// </summary>
    private void promptMessage(string text, Color color)
    {
        txt.text = text;
        txt.color = color;
        
        cg.alpha = 0;
        timer = 0;

        if (promptCor != null) StopCoroutine(promptCor);
        promptCor = StartCoroutine(promptAnim());      
    }
    /// <summary>
    /// Alpha changes by 2 per second, so each fade takes about 0.5 s; with showTime 1 a message
    /// lasts about 2 s in total. The inspector limits showTime to the range 0 to 3.
    /// </summary>
    IEnumerator promptAnim()
    {
        while (cg.alpha < 1)
        {
            cg.alpha += Time.deltaTime * 2;
            yield return new WaitForEndOfFrame();
        }

        while (timer < showTime)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();

        }

        while (cg.alpha > 0)
        {
            cg.alpha -= Time.deltaTime * 2;
            yield return new WaitForEndOfFrame();
        }
    }

}
