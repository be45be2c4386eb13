using UnityEngine;

/// <summary>
/// Area numbers passed to MsgCenter.Dispatch. 8 is not assigned; ART has no manager, so MsgCenter drops it.
/// </summary>
public class AreaCode : MonoBehaviour {
	public const int UI = 0;
	public const int CAR = 1;
	public const int DESK = 2;
	public const int AUDIO = 3;
	public const int SCENE = 4;
	public const int ART = 5;
	public const int MAP = 6;
	public const int CHARACTOR = 7;
	public const int LEVEL = 9;
	
}
