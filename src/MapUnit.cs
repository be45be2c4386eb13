/*
 * Holds a grid cell's id, walk flag and prop type. propAnim and propAnimDown start each other from
 * the OnComplete callbacks of 0.5-second SequenceTool moves with offsets of +0.2 and −0.2, so once
 * started the unit bobs forever.
 */
using UnityEngine;
using DG.Tweening;

public class MapUnit : MonoBehaviour
{
    /// <summary>
    /// 地图方块的ID
    /// </summary>
    public string unitPosId;

    /// <summary>
    /// 可不可以移动，默认不可以
    /// </summary>
    public int canMove = -1;

    /// <summary>
    /// 道具类型，默认为-1
    /// </summary>
    public int propType = -1;

    public void propAnim()
    {

        SequenceTool.AddBaseLocalMove(transform, new Vector3(0, 0.2f, 0), 0.5f).OnComplete(() => 
        {
            propAnimDown();
        });
    }

    private void propAnimDown()
    {
        SequenceTool.AddBaseLocalMove(transform, new Vector3(0, -0.2f, 0), 0.5f).OnComplete(() => 
        {
            propAnim();
        });
    }
}
