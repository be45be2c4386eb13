/*
 * Singleton root of the event system. Awake stores Instance, attaches the six area managers to the
 * same GameObject and keeps it across scene loads. Dispatch picks the manager for an area code and
 * hands it the event.
 */
using UnityEngine;

public class MsgCenter :MonoBase{

	public static MsgCenter Instance;
	void Awake(){

		Instance = this;
		gameObject.AddComponent<CardManager> ();
		gameObject.AddComponent<UIManager> ();
		gameObject.AddComponent<MapManager> ();
		gameObject.AddComponent<LevelManager>();
		gameObject.AddComponent<CharatorManager> ();
		gameObject.AddComponent<AudioManager> ();
		DontDestroyOnLoad (gameObject);
	} 

	public void Dispatch(int areaCode,int eventCode,object message){

		// Area codes with no case, such as DESK and SCENE, fall through with no action and no log.
		switch (areaCode) {

		case AreaCode.AUDIO:

			AudioManager.Instance.Execute (eventCode, message);
			break;
		case AreaCode.CAR:

			CardManager.Instance.Execute (eventCode, message);
			break;
		case AreaCode.UI:

			UIManager.Instance.Execute (eventCode, message);
			break;
		case AreaCode.MAP:

			MapManager.Instance.Execute (eventCode, message);
			break;
		case AreaCode.CHARACTOR:

			CharatorManager.Instance.Execute (eventCode, message);
			break;
		case AreaCode.LEVEL:

			LevelManager.Instance.Execute (eventCode, message);
			break;

		}

	}

}
