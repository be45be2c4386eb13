/*
 * Result panel shown after a level ends. On GAMEOVER it hides the running mask, schedules itself
 * to appear after one second, sets the star icons from LevelCtrl's bonus checks, and advances the
 * current and completed level counts. Its three buttons then clear the map and code, and either
 * return to the big map, load the next level or reload the finished one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class resultPanel : UIBase
{

    Button exitBtn;
    Button nextBtn;
    Button restartBtn;//重玩

    Image[] imgStars;
    public RectTransform RuningMaskPanel;

    Coroutine gameOverCor;
    void OnEnable()
    {


    }
    void Awake()
    {
        Bind(new int[] { UIEvent.GAMEOVER });
    }

    // Use this for initialization
    void Start()
    {

        gameObject.SetActive(false);

        imgStars = new Image[3];

        exitBtn = transform.Find("exitBtn").GetComponent<Button>();
        nextBtn = transform.Find("nextBtn").GetComponent<Button>();
        restartBtn = transform.Find("restartBtn").GetComponent<Button>();

        exitBtn.onClick.AddListener(delegate ()
        {

            ExitClick();
        });
        nextBtn.onClick.AddListener(delegate ()
        {

            NextClick();
        });
        restartBtn.onClick.AddListener(delegate ()
        {

            RestartClick();
        });

        // imgStars has three slots, so starsPanel must have at most three children or this loop
        // goes out of range.
        for (int i = 0; i < transform.Find("starsPanel").transform.childCount; i++)
        {
            imgStars[i] = transform.Find("starsPanel").transform.GetChild(i).GetComponent<Image>();
        }
    }

    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {

            case UIEvent.GAMEOVER:

                RuningMaskPanel.gameObject.SetActive(false);
                // GameOver reads CurrentLevel before the increments below, so its level-1 check
                // sees the level just finished.
                GameOver();
                LevelCtrl.Instance.CurrentLevel++;
                LevelCtrl.Instance.CompleteLevel++;
                Dispatch(AreaCode.UI, UIEvent.RECOVER_BTN, null);

                break;
        }
    }
    //游戏结束,结算
    private void GameOver()
    {

        gameOverCor = StartCoroutine(over());

        // Star 0 is never changed. Both bonuses give three stars, one missing bonus greys star 2,
        // and none greys stars 1 and 2; stars 1 and 2 start full on every result.
        if (LevelCtrl.Instance.CurrentLevel == 1)
        {
            imgStars[1].sprite = Resources.Load<Sprite>("texture/wujiaoxing_1");
            imgStars[2].sprite = Resources.Load<Sprite>("texture/wujiaoxing_1");
            return;
        }
        imgStars[1].sprite = imgStars[2].sprite = Resources.Load<Sprite>("texture/wujiaoxing_1");
        // The two checks overlap: with neither bonus, both conditions hold and star 2 is greyed
        // twice, while with only one bonus just the second check applies.
        if (!LevelCtrl.Instance.IsAddStepStar() && !LevelCtrl.Instance.IsAddTimeStar())
        {
            imgStars[1].sprite = Resources.Load<Sprite>("texture/xingxing_heo");
            imgStars[2].sprite = Resources.Load<Sprite>("texture/xingxing_heo");
        }
        if (!LevelCtrl.Instance.IsAddStepStar() || !LevelCtrl.Instance.IsAddTimeStar())
        {
            imgStars[2].sprite = Resources.Load<Sprite>("texture/xingxing_heo");
        }
    }
    void OnDisable()
    {


    }
    IEnumerator over()
    {

        // The panel appears one second after the level ends, and the stars are already set by
        // then.
        yield return new WaitForSeconds(1);
        gameObject.SetActive(true);
    }
    //退出
    private void ExitClick()
    {

        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        Dispatch(AreaCode.MAP, MapEvent.CLEAR_MAP, null);
        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE, null);
        // Expects the parent's parent to have a child named BigMapPanel. This panel's own parent
        // is hidden before the big map is shown.
        transform.parent.gameObject.SetActive(false);
        transform.parent.parent.Find("BigMapPanel").gameObject.SetActive(true);
        gameObject.SetActive(false);
        Dispatch(AreaCode.UI, UIEvent.ENTER_BIGMAP, null);

    }
    //下一个游戏关
    private void NextClick()
    {

        // Past level 3 the click does nothing, not even the click sound. Otherwise INIT_MAP
        // receives CurrentLevel, which GAMEOVER has already advanced, so the following level
        // loads.
        if (LevelCtrl.Instance.CurrentLevel > 3)
        {
            return;
        }
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        Dispatch(AreaCode.MAP, MapEvent.CLEAR_MAP, null);
        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE, null);
        gameObject.SetActive(false);
        Dispatch(AreaCode.LEVEL, LevelEvent.INIT_MAP, LevelCtrl.Instance.CurrentLevel);

    }
    //再试一次
    private void RestartClick()
    {

        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        // Undoes the GAMEOVER increment so INIT_MAP reloads the level just played. For example,
        // finishing level 2 leaves CurrentLevel at 3, and this sends 2.
        LevelCtrl.Instance.CurrentLevel--;
        Dispatch(AreaCode.MAP, MapEvent.CLEAR_MAP, null);
        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE, null);
        gameObject.SetActive(false);
        Dispatch(AreaCode.LEVEL, LevelEvent.INIT_MAP, LevelCtrl.Instance.CurrentLevel);
    }
}
