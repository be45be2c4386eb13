using UnityEngine;

/// <summary>
/// Area numbers passed to MsgCenter.Dispatch. 5 and 8 are not assigned.
/// </summary>
public class AreaCode : MonoBehaviour {
	public const int UI = 0;
	public const int CAR = 1;
	public const int DESK = 2;
	public const int AUDIO = 3;
	public const int SCENE = 4;
	public const int MAP = 6;
	public const int CHARACTOR = 7;
	public const int LEVEL = 9;
	
}
