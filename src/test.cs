/*
 * Btn's first call starts a DOTween DOText that types a fixed string into the child "Text" over
 * txtTime seconds. contrl is then set and never reset, so every later call completes that tween
 * and shows the full text at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    private float txtTime = 5f;

    TweenerCore<string, string, StringOptions> dotxt;

    bool contrl;
    public void Start()
    {

    }


    public void Btn()
    {
        if (!contrl)
        {
            dotxt = transform.Find("Text").GetComponent<Text>().DOText("计今年英国的赤字和公共债务比例将显著恶化。穆迪补充称，相对于2019年的水平，英国今年公共债务占GDP的比例可能会上升24个百分点或更多。", txtTime);

        }

        if (contrl)
        {
            dotxt.Complete();
        }

        contrl = true;
    }

    IEnumerator Manger()
    {
        yield return new WaitForSeconds(1.0f);
        dotxt.Complete();
    }

}
