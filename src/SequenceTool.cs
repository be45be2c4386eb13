/*
 * Static extension methods that start DOTween animations on Unity transforms, UI images, canvas
 * groups and text, either singly or over arrays with a per-index time or distance stagger. Most
 * methods create their tweens and return the last or a covering Tweener, so a caller can chain
 * callbacks onto it. The forward/back mode keeps a static dictionary, keyed by object name plus
 * runtime type, that stores a bool per object. AddScale, AddLocalMove or AddMutipleFade register
 * that key in multiple mode, and each later PlayTween call flips the bool to play the object's
 * kept tweens forwards or backwards. A few helpers drive an unused float with DOTween to get
 * timers, delays and value callbacks.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 为dotween 添加额外效果
/// </summary>
public static class SequenceTool
{
    /// <summary>
    /// Toggle state per object, keyed by name + runtime type string, so two objects with the same
    /// name and type share one entry. A false entry means the next PlayTween plays forwards.
    /// </summary>
    private static Dictionary<string, bool> mutipleSign = new Dictionary<string, bool>();
    /// <summary>
    /// Scratch key rebuilt by every PlayTween call.
    /// </summary>
    private static string ItemInfo;
    /// <summary>
    /// Dummy float shared by AddScaleOne, AddScaleZero and AddScaleZeroAct; each call resets it to
    /// 0 and tweens it to 1 only to produce a returned tween of known length.
    /// </summary>
    private static float Number;

    /// <summary>
    /// On a duplicate key the existing value is kept and false is returned, so registering an
    /// object twice never resets its toggle state.
    /// </summary>
    internal static bool TryAdd(this Dictionary<string, bool> myDic, string str, bool isTrue)
    {
        if (myDic.ContainsKey(str))
            return false;
        else
        {
            myDic.Add(str, isTrue);
            return true;
        }
    }

    /// <summary>
    /// 添加 LocalMove 效果 基于原位置移动效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="v3"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    public static Tweener AddBaseLocalMove(this Transform my, Vector3 v3, float duration)
    {
        // The target is fixed from the position at call time: at (10,0,0) with v3 (0,5,0) it moves
        // to (10,5,0), even if another tween moves the object meanwhile.
        return my.DOLocalMove(my.localPosition + v3, duration);
    }

    public static Tweener AddBaseLocalMoveCar(this Transform my, Vector3 v3, float duration, Ease ease)
    {
        return my.DOLocalMove(my.localPosition + v3, duration).SetEase(ease);
    }

    /// <summary>
    /// 添加 LocalMove 效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="v3"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    public static Tweener AddBaseLocalMove2(this Transform my, Vector3 v3, float duration)
    {
        // Unlike AddBaseLocalMove, v3 is the absolute local target, not an offset.
        return my.DOLocalMove(v3, duration);
    }

    /// <summary>
    /// 添加 LocalMove 效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="v3"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    public static Tweener AddBaseLocalMoveAct(this Transform my, Vector3 v3, float duration, Ease ease = Ease.InCirc, Action act = null)
    {
        // The callback runs once, when the move completes; a null act is allowed.
        return my.DOLocalMove(v3, duration).SetEase(ease).OnComplete(() =>
        {
            if (act != null)
                act();
        });
    }


    /// <summary>
    /// 添加 LocalChange 效果 基于原位置改变效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="v3"></param>
    /// <param name="lc"></param>
    public static void AddIconGroupLocalChange(this Transform[] my, Vector3 v3, LocalChange lc)
    {
        //只是基于一个统一的规律去移动了icon 原先的动画没有完全取消，在后续使用时有可能出一定问题
        //存在动画冲突的问题
        if (lc == LocalChange.positoin)
        {
            // Applied instantly with no tween, by adding the same offset to every element.
            for (int Index = 0; Index < my.Length; Index++)
            {
                my[Index].localPosition += v3;
            }
        }
        else if (lc == LocalChange.scale)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                // Scale is set, not added, so every element ends at exactly v3.
                my[Index].localScale = v3;
            }
        }
        else if (lc == LocalChange.fade)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                // Alpha is the vector's length, e.g. (0.5,0,0) gives 0.5; each element needs a
                // CanvasGroup component.
                my[Index].GetComponent<CanvasGroup>().alpha = v3.magnitude;
            }
        }
    }

    /// <summary>
    /// 添加icon 大小渐变效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="value"></param>
    /// <param name="duration"></param>
    /// <param name="offsetTime"></param>
    public static void AddGraduallyScale(this Transform[] my, float value, float duration, float offsetTime = 0.5f)
    {
        // Element i waits duration + i*offsetTime, e.g. duration 0.3 with the default 0.5 gives
        // 0.3, 0.8, 1.3. Only value 1 and 0 take the squash helpers; any other value goes to
        // AddFixedScale.
        for (int Index = 0; Index < my.Length; Index++)
        {
            if (value == 1)
            {
                my[Index].AddScaleOne(duration + Index * offsetTime, 0.9f, 1.1f);
            }
            else if (value == 0)
            {
                my[Index].AddScaleZero(duration + Index * offsetTime);
            }
            else
                my[Index].AddFixedScale(value, duration + Index * offsetTime);
        }
    }

    /// <summary>
    /// 添加icon 透明度渐变
    /// </summary>
    /// <param name="my"></param>
    /// <param name="value"></param>
    /// <param name="duration"></param>
    /// <param name="offsetTime"></param>
    /// <returns></returns>
    public static Tweener AddGraduallyFade<T>(this T[] my, float value, float duration, float offset = 0, Ease ease = Ease.Flash) where T : ICanvasRaycastFilter
    {
        // The branch is chosen from the first element only, so the array must not be empty and
        // should hold one type.
        if (my[0] is Image)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                // Element i lasts duration + offset*i/5, e.g. duration 1, offset 1, i 3 gives 1.6;
                // only the last, longest tween is returned.
                if (Index == my.Length - 1)
                    return (my[Index] as Image).DOFade(value, duration + offset * Index / 5).SetEase(ease);
                else
                    (my[Index] as Image).DOFade(value, duration + offset * Index / 5).SetEase(ease);
            }
        }
        else
        {
            if (my[0] is CanvasGroup)
            {
                for (int Index = 0; Index < my.Length; Index++)
                {
                    if (Index == my.Length - 1)
                        return (my[Index] as CanvasGroup).DOFade(value, duration + offset * Index / 5).SetEase(ease);
                    else
                        (my[Index] as CanvasGroup).DOFade(value, duration + offset * Index / 5).SetEase(ease);
                }
            }
        }
        // Reached when the first element is neither an Image nor a CanvasGroup.
        return null;
    }

    /// <summary>
    /// 添加icon 移动效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="point"></param>
    /// <param name="duration"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    [Obsolete("统一移动到固定点很呆板" +
        "      在原点基础上添加增量使用AddGraduallyThisPointMove")]
    public static Tweener AddGraduallyMove(this Transform[] my, float point, Vector3 direction, float duration, float offset = 0)
    {
        // Only Vector3.up (Y axis) and Vector3.left (X axis) are handled; any other direction
        // starts nothing and returns null.
        if (direction == Vector3.up)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                // Element i goes to point + i*offset in 3*duration/10 + duration*i/5, e.g.
                // duration 1 gives 0.3, 0.5, 0.7 seconds.
                if (Index == my.Length - 1)
                    return my[Index].DOLocalMoveY(point + Index * offset, 3 * duration / 10 + duration * Index / 5);
                else
                    my[Index].DOLocalMoveY(point + Index * offset, 3 * duration / 10 + duration * Index / 5);
            }
        }
        else if (direction == Vector3.left)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                if (Index == my.Length - 1)
                    return my[Index].DOLocalMoveX(point + Index * offset, 3 * duration / 10 + duration * Index / 5);
                else
                    my[Index].DOLocalMoveX(point + Index * offset, 3 * duration / 10 + duration * Index / 5);
            }
        }
        return null;
    }

    /// <summary>
    /// 添加icon 移动效果,在原始位置增加位移,灵活增量指定
    /// </summary>
    /// <param name="my"></param>
    /// <param name="point"></param>
    /// <param name="duration"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    [Obsolete("不灵活 使用puls版本:AddGraduallyThisPointMovePlus")]
    public static Tweener AddGraduallyThisPointMove(this Transform[] my, float offsetPoint, Vector3 direction, float duration, float offset = 0)
    {
        if (direction == Vector3.up)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                // Same timing as AddGraduallyMove, but the target is the element's own current
                // coordinate plus offsetPoint + i*offset.
                if (Index == my.Length - 1)
                    return my[Index].DOLocalMoveY(my[Index].localPosition.y + offsetPoint + Index * offset, 3 * duration / 10 + duration * Index / 5);
                else
                    my[Index].DOLocalMoveY(my[Index].localPosition.y + offsetPoint + Index * offset, 3 * duration / 10 + duration * Index / 5);
            }
        }
        else if (direction == Vector3.left)
        {
            for (int Index = 0; Index < my.Length; Index++)
            {
                if (Index == my.Length - 1)
                    return my[Index].DOLocalMoveX(my[Index].localPosition.x + offsetPoint + Index * offset, 3 * duration / 10 + duration * Index / 5);
                else
                    my[Index].DOLocalMoveX(my[Index].localPosition.x + offsetPoint + Index * offset, 3 * duration / 10 + duration * Index / 5);
            }
        }
        return null;
    }

    /// <summary>
    /// 更加灵活，最终可以基于任何方向
    /// </summary>
    /// <param name="my"></param>
    /// <param name="direction"></param>
    /// <param name="duration"></param>
    /// <param name="offset"></param>
    /// <param name="offsetTime"></param>
    /// <returns></returns>
    public static Tweener AddGraduallyThisPointMovePlus(this Transform[] my, Vector3 direction, float duration, float offset = 0, float offsetTime = 0.5f)
    {
        // Also returns null for an empty array, since the loop never runs.
        for (int Index = 0; Index < my.Length; Index++)
        {
            // Each element moves by direction plus i*offset along its unit vector, e.g. direction
            // (0,100,0), offset 20, i 2 moves up 140, over duration + i*offsetTime.
            if (Index == my.Length - 1)
                return my[Index].DOLocalMove(my[Index].localPosition + direction + direction.normalized * Index * offset, duration + Index * offsetTime);
            else
                my[Index].DOLocalMove(my[Index].localPosition + direction + direction.normalized * Index * offset, duration + Index * offsetTime);
        }
        return null;
    }

    /// <summary>
    /// 文字渐现效果  需要注意的是，如果文字需要居中对齐，必须将锚点调整至中心
    /// </summary>
    /// <param name="my"></param>
    /// <param name="textInfo"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    public static Tweener AddTextFade(this Text my, string textInfo, float duration)
    {
        //调整锚点后 此方法不起作用
        return my.DOText(textInfo, duration);
    }

    /// <summary>
    /// 文字渐现效果 原文本提示 _ 动画效果完结 可以点击跳过动画 Plus版本解决上述问题
    /// </summary>
    /// <param name="my"></param>
    /// <param name="textInfo"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    public static Tweener AddTextFadePlus(this Text my, string textInfo, float duration)
    {
        return null;
    }

    /// <summary>
    /// 补全dotween 文字动画无法可以点击到下一个步骤
    /// </summary>
    /// <param name="my"></param>
    public static Text AddOutrightComplete(this Text my)
    {
        // Jumps every tween targeting this Text to its end, so a running DOText shows the full
        // string at once.
        my.DOComplete();
        return my;
    }

    /// <summary>
    /// 旋转效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="rotateAngle">旋转与Z轴的角度</param>
    /// <param name="DurationTime"></param>
    /// <param name="IsLockTime"></param>
    /// <returns></returns>
    public static Tweener AddRotate(this Transform my, float rotateAngle, float DurationTime, bool IsLockTime = true)
    {
        // SetUpdate(true) makes the rotation ignore Time.timeScale; the angle is absolute around
        // Z.
        return my.DOLocalRotate(new Vector3(0, 0, rotateAngle), DurationTime).SetUpdate(IsLockTime);
    }

    /// <summary>
    /// 缩放效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="DurationTime"></param>
    /// <param name="F_B"></param>
    /// <param name="IsAutoKill"></param>
    /// <param name="IsLockTime"></param>
    /// <returns></returns>
    public static Transform AddScale(this Transform my,  float DurationTime, PlayMode mode = PlayMode.single, bool F_B = false, int EasyCount = 1, bool IsAutoKill = false, bool IsLockTime = true)
    {
        // F_B is the starting toggle value; with true, the first PlayTween flips it to false and
        // plays backwards.
        if (mode == PlayMode.multiple)
            mutipleSign.TryAdd(my.name + my.GetType(), F_B);
        // The number is parsed as its string, giving the Ease member whose underlying value equals
        // EasyCount.
        Ease ease = (Ease)Enum.Parse(typeof(Ease), EasyCount.ToString());
        // AutoKill false keeps the tween alive after it ends, which PlayTween's forward/backward
        // replay needs. The tween starts at once, scaling to one.
        my.DOScale(Vector3.one, DurationTime).SetUpdate(IsLockTime).SetAutoKill(IsAutoKill).SetEase(ease);
        return my;
    }

    /// <summary>
    /// 移动效果
    /// </summary>
    /// <param name="my"></param>
    /// <param name="DurationTime"></param>
    /// <param name="F_B"></param>
    /// <param name="IsAutoKill"></param>
    /// <param name="IsLockTime"></param>
    /// <returns></returns>
    public static Transform AddLocalMove(this Transform my, float DurationTime, PlayMode mode = PlayMode.single, bool IsAutoKill = false, bool IsLockTime = true)
    {
        if (mode == PlayMode.multiple)
            mutipleSign.TryAdd(my.name + my.GetType(), false);
        // Moves to the parent's origin and stays alive after finishing for later PlayTween
        // replays.
        my.DOLocalMove(Vector3.zero, DurationTime).SetUpdate(IsLockTime).SetAutoKill(IsAutoKill);
        return my;
    }

    /// <summary>
    /// Graph Group-->ImageGroup Fade In/Out
    /// </summary>
    /// <param name="my"></param>
    /// <param name="DurationTime"></param>
    /// <param name="F_B"></param>
    /// <param name="IsAutoKill"></param>
    /// <param name="IsLockTime"></param>
    /// <returns></returns>
    public static Tweener AddSingleFade<T>(this T my, float DurationTime, float value = 1, Ease ease = Ease.Flash, bool IsLockTime = true) where T : ICanvasRaycastFilter
    {
        // Returns null for any ICanvasRaycastFilter that is neither an Image nor a CanvasGroup.
        if (my is Image)
            return (my as Image).DOFade(value, DurationTime).SetUpdate(IsLockTime).SetEase(ease);
        else
        {
            if (my is CanvasGroup)
                return (my as CanvasGroup).DOFade(value, DurationTime).SetUpdate(IsLockTime).SetEase(ease);
            return null;
        }
    }


    /// <summary>
    /// 移动隔路径
    /// </summary>
    /// <param name="my"></param>
    /// <param name="DurationTime"></param>
    /// <param name="F_B"></param>
    /// <param name="IsAutoKill"></param>
    /// <param name="IsLockTime"></param>
    /// <returns></returns>
    /// 
    [Obsolete("单次效果不存在Forword,Back操作,Vector3[] 只有前三个点是有效的 第一个点默认是起点 0.0.0 第二个点是极点 第三个点是端点")]
    public static Tweener AddSinglePath(this RectTransform my, Vector2[] points, float DurationTime, bool IsLockTime = true)
    {
        // points needs at least three entries; x is tweened from the first to the third point's x,
        // and y is derived from x each frame.
        float number = points[0].x;
        return DOTween.To(() => number, x => number = x, points[2].x, DurationTime).SetEase(Ease.InQuint).OnUpdate(
          ()=> 
          my.anchoredPosition = new Vector2(number, Calculate(number, points))
            ).SetUpdate(IsLockTime)
            ;
    }

    /// <summary>
    /// Quadratic Lagrange interpolation through the three points: e.g. (0,0),(1,1),(2,0) gives 1 at
    /// x=1 and 0.75 at x=0.5. The x values must be distinct, since each term divides by their
    /// differences.
    /// </summary>
    static float Calculate(float x,Vector2[] points)
    {
        float fir = points[0].y * ((x - points[1].x) * (x - points[2].x)) / ((points[0].x - points[1].x) * (points[0].x - points[2].x));
        float sec = points[1].y * ((x - points[0].x) * (x - points[2].x)) / ((points[1].x - points[0].x) * (points[1].x - points[2].x));
        float third = points[2].y * ((x - points[0].x) * (x - points[1].x)) / ((points[2].x - points[0].x) * (points[2].x - points[1].x));
        return fir + sec + third;
    }

    #region Graph 淡入淡出
    /// <summary>
    /// The fade is created paused and kept after completion, so it plays only when PlayTween is
    /// called.
    /// </summary>
    public static CanvasGroup AddMutipleFade(this CanvasGroup my, float DurationTime, PlayMode mode = PlayMode.single, float value = 0, bool IsAutoKill = false, bool IsLockTime = true)
    {
        if (mode == PlayMode.multiple)
            mutipleSign.TryAdd(my.name + my.GetType(), false);
        my.DOFade(value, DurationTime).SetAutoKill(IsAutoKill).SetUpdate(IsLockTime).Pause();
        return my;
    }

    /// <summary>
    /// The key must already exist (registered in multiple mode), otherwise the indexer throws. With
    /// the default false entry the first call plays forwards and the second plays backwards.
    /// </summary>
    public static void PlayTween(this CanvasGroup my)
    {
        ItemInfo = my.name + my.GetType();
        mutipleSign[ItemInfo] = !mutipleSign[ItemInfo];
        if (mutipleSign[ItemInfo])
            my.DOPlayForward();
        else
            my.DOPlayBackwards();
    }

    public static Transform AddBounce(this Transform my, Vector2[] Points, float DurationTime, bool IsAutoKill = false, bool IsLockTime = true)
    {
        int count = Points.Length;
        return my;
    }

    #endregion
    #region Transform 缩放

    /// <summary>
    /// Same toggle as the CanvasGroup overload; the key uses the transform's runtime type, matching
    /// what AddScale and AddLocalMove registered. act is never invoked.
    /// </summary>
    public static void PlayTween(this Transform my, Action act = null)
    {
        ItemInfo = my.name + my.GetType();
        mutipleSign[ItemInfo] = !mutipleSign[ItemInfo];
        if (mutipleSign[ItemInfo])
            my.DOPlayForward();
        else
            my.DOPlayBackwards();
    }
    #endregion

    #region Image 渐隐
    /// <summary>
    /// Unlike the other overloads this registers the key itself with false, so the first call
    /// always plays forwards.
    /// </summary>
    public static void PlayTween(this Image my)
    {
        ItemInfo = my.name + my.GetType();
        mutipleSign.TryAdd(ItemInfo, false);
        mutipleSign[ItemInfo] = !mutipleSign[ItemInfo];
        if (mutipleSign[ItemInfo])
            my.DOPlayForward();
        else
            my.DOPlayBackwards();
    }
    #endregion
    #region 操作符扩展

    /// <summary>
    /// 扩展圆形缩放 使其Y,X先放大 回调 缩小
    /// </summary>
    /// <param name="my"></param>
    /// <param name="value">Y放大倍数</param>
    /// <param name="duration">时间</param>
    /// <param name="callBackTime">回调时间点 Y2X1</param>
    public static Tweener AddScaleOne(this Transform my, float duration, float min = 0.9f, float max = 1.1f, Ease ease = Ease.InCirc)
    {
        // Y squashes to min and X stretches to max over duration, then each returns to 1 over
        // duration/2. The returned 1.5*duration tween matches that total, so OnComplete on it
        // fires when both axes are back.
        Number = 0;
        my.DOScaleY(min, duration).SetEase(ease).OnComplete(() => my.DOScaleY(1, duration / 2).SetEase(ease));
        my.DOScaleX(max, duration).SetEase(ease).OnComplete(() => my.DOScaleX(1f, duration / 2).SetEase(ease));
        return DOTween.To(() => Number, x => Number = x, 1, 1.5f * duration);

    }

    /// <summary>
    /// 扩展圆形缩放 使其Y,X先放大 回调 缩小
    /// </summary>
    /// <param name="my"></param>
    /// <param name="value">Y放大倍数</param>
    /// <param name="duration">时间</param>
    /// <param name="callBackTime">回调时间点 Y2X1</param>
    public static Tweener AddScaleZero(this Transform my, float duration, Ease ease = Ease.InBack)
    {
        Number = 0;
        // Y goes to 0.8 then to 0 over duration/5, and X goes to 1.2 then to 0 over duration/8;
        // the returned tween lasts 1.5*duration.
        my.DOScaleY(0.8f, duration).SetEase(ease).OnComplete(() => my.DOScaleY(0, duration / 5).SetEase(ease));
        my.DOScaleX(1.2f, duration).SetEase(ease).OnComplete(() => my.DOScaleX(0, duration / 8).SetEase(ease));
        return DOTween.To(() => Number, x => Number = x, 1, 1.5f * duration);

    }

    public static Tweener AddScaleZeroAct(this Transform my, float duration, Ease ease = Ease.InBack, Action act = null)
    {
        Number = 0;
        my.DOScaleY(0.8f, duration).SetEase(ease).OnComplete(() => my.DOScaleY(0, duration / 5).SetEase(ease));
        // act follows the X collapse, which ends at 1.125*duration, before Y reaches zero at
        // 1.2*duration, e.g. 1.125s and 1.2s for duration 1.
        my.DOScaleX(1.2f, duration).SetEase(ease).OnComplete(() => my.DOScaleX(0, duration / 8).SetEase(ease).OnComplete(() =>
        {
            if (act != null)
                act();
        }));
        return DOTween.To(() => Number, x => Number = x, 1, 1.5f * duration);
    }

    public static void AddFixedScale(this Transform my, float value, float duration, Ease ease = Ease.InCirc)
    {
        // Overshoots around the target and settles: for value 2, Y goes to 1.8 and X to 2.2, then
        // both go to 2 over duration/2.
        my.DOScaleY(0.9f * value, duration).SetEase(ease).OnComplete(() => my.DOScaleY(value, duration / 2).SetEase(ease));
        my.DOScaleX(1.1f * value, duration).SetEase(ease).OnComplete(() => my.DOScaleX(value, duration / 2).SetEase(ease));
    }

    #endregion


    /// <summary>
    /// 一个根据数值渐变生命生命周期的方法
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Tweener ValueFade(float beginValue, float endValue, float duration, Action<float> act)
    {
        // The captured beginValue is the tweened variable, so act receives the current
        // interpolated value on every update.
        return DOTween.To(() => beginValue, x => beginValue = x, endValue, duration).OnUpdate(() =>
        {
            if (act != null)
                act(beginValue);
        });
    }

    /// <summary>
    /// 产生类似协程 WaitForSecond 效果的Action
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public static Tweener WaitTime(float duration, Action begin, Action end)
    {
        float beginValue = 0;
        float endValue = 1;
        // A dummy 0→1 tween used as a timer: begin runs when it starts and end after duration;
        // either may be null.
        return DOTween.To(() => beginValue, x => beginValue = x, endValue, duration).OnStart(() =>
        {
            if (begin != null)
                begin();
        }).OnComplete(() =>
        {
            if (end != null)
                end();
        });
    }


    /// <summary>
    /// 重复触发方法
    /// </summary>
    /// <param name="initAction"></param>
    /// <param name="intervalTime"></param>
    /// <param name="allTime"></param>
    public static Tweener RepeatExcuteAct(float intervalTime, float allTime, Action<object> act, UnityEngine.Object stObj = null)
    {
        float beginTime = 0, nextTime = 0;
        return DOTween.To(() => beginTime, x => beginTime = x, allTime, allTime).OnUpdate(() =>
        {
            // Time is counted from Time.deltaTime, not the tween's own progress, and reset to 0 on
            // each firing, so leftover time is dropped: with interval 0.5 and 0.3s frames it fires
            // every 0.6s.
            nextTime += Time.deltaTime;
            if (nextTime >= intervalTime)
            {
                nextTime = 0;
                if (act != null)
                    act(stObj);
            }
        });
    }

    /// <summary>
    /// Chooses whether the Add* methods register a toggle entry for PlayTween; single registers
    /// none.
    /// </summary>
    public enum PlayMode
    {
        single,//单次
        multiple,//往返
    }

    /// <summary>
    /// Chooses what AddIconGroupLocalChange sets on each element.
    /// </summary>
    public enum LocalChange
    {
        positoin,//位置
        scale,//缩放
        fade, //淡现
    }
}
