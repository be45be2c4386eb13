/*
 * Animates the tutorial hand as one of two looping sprite sequences, a move loop and a click loop,
 * each started by its own public method. Starting either loop first stops both coroutines, so only
 * one runs at a time, and sets the hand's size for that pose.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HandImg : MonoBehaviour
{
    private RectTransform handImgRect;
    public Sprite[] imgs;
    private Sprite shouzhi1;
    private Sprite shouzhi2;
    TweenerCore<Vector2, Vector2, VectorOptions> doMove;

    public Sprite[] imgs_click;

    Coroutine moveCor;
    int imgs_id;
    int clickImgs_id;
    Coroutine clickCor;
    private void Start()
    {
        shouzhi1 = Resources.Load<Sprite>("texture/shouzhi");
        shouzhi2 = Resources.Load<Sprite>("texture/shouzhi2");
        handImgRect = GetComponent<RectTransform>();
    }
    /// <summary>
    /// The move pose is 540×250. The frame index is not reset, so the loop resumes where it last
    /// stopped.
    /// </summary>
    public void ImgMove()
    {
        if (clickCor != null)
        {
            StopCoroutine(clickCor);
        }
        if (moveCor != null)
        {
            StopCoroutine(moveCor);
        }
        moveCor = StartCoroutine(MoveImg());
        GetComponent<RectTransform>().sizeDelta = new Vector2(540, 250);
    }
    IEnumerator MoveImg()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // Frames cycle through indices 0 to 9 every 0.1 s, so imgs needs at least ten sprites.
            GetComponent<Image>().sprite = imgs[imgs_id];
            imgs_id++;
            if (imgs_id > 9)
            {
                imgs_id = 0;
            }
        }

    }
    public void ImgClick()
    {
        if (moveCor != null)
        {
            StopCoroutine(moveCor);
        }
        if (clickCor != null)
        {
            StopCoroutine(clickCor);
        }
        clickCor = StartCoroutine(ClickImg());
        GetComponent<RectTransform>().sizeDelta = new Vector2(540, 400);
    }
    IEnumerator ClickImg()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // The click loop alternates frames 0 and 1 of imgs_click, completing a cycle every 0.2
            // s.
            GetComponent<Image>().sprite = imgs_click[clickImgs_id];
            clickImgs_id++;
            if (clickImgs_id > 1)
            {
                clickImgs_id = 0;
            }
        }

    }
}
