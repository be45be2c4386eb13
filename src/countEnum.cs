/// <summary>
/// 次数按钮; the value is the repeat count that DragCount gives a program block.
/// </summary>
public enum countEnum
{
    twoBtn = 2,
    threeBtn,
    fourBtn,
    fiveBtn,
}
