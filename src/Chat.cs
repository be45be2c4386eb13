/// <summary>
/// One dialogue line; each effect field has a matching Param string in the same raw text form.
/// </summary>
public class Chat
{
    //姓名
    public string Name { get; set; }

    //文字内容
    public string Content { get; set; }

  
    /// <summary>
    /// 高亮
    /// </summary>
    public string HighLight { get; set; }

    /// <summary>
    /// 高亮参数
    /// </summary>
    public string HighLightParam { get; set; }


    /// <summary>
    /// 闪烁
    /// </summary>
    public string Flicker { get; set; }

    /// <summary>
    /// 闪烁参数
    /// </summary>
    public string FlickerParam { get; set; }

    //代码提示
    public string CodeTeach { get; set; }

    //代码提示参数
    public string CodeTeachParam { get; set; }

    //人脸
    public string Face { get; set; }
}
