/*
 * Event codes for the UI area. Panels send them with AreaCode.UI through Dispatch and register for
 * them with Bind, so Execute can match on eventCode. Each value from 0 to 19 is used exactly once,
 * so a new code needs an unused number.
 */
using UnityEngine;

public class UIEvent
{
    public const int START_BTN = 1;
    public const int PROMPT_MSG = 0;
    public const int GAMEOVER = 2;
    public const int BEGIN_CHAT = 3;
    public const int CLEAR_CODE = 4;
    public const int START_GUIDE = 5;
    public const int DELETE_BTN = 6;

    public const int SET_GUIDE_BTN = 7;

    public const int GAMELOSE = 8;

    public const int APPLY_NEXT_GUIDE = 9;

    public const int SEND_NEXT_GUIDE = 10;
    public const int SETACTIVEMASK = 11;

    public const int HIDEMASK = 12;
    public const int CLOSE_CHATPANEL = 13;
    public const int JUST_CLOSE_CHATPANEL = 14;
    public const int SET_CHATID = 15;

    public const int NEXT_LEVEL = 16;

    public const int ENTER_BIGMAP = 17;

    public const int HIGHLIGHTCODEMODULE = 18;
    public const int RECOVER_BTN = 19;


}
