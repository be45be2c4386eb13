/*
 * Exposes a GameObject, an int and a Vector3 to the inspector, with defaults of 75 and (20, 1, 0).
 */
using UnityEngine;

public class MyGameObjectScript : MonoBehaviour {

	public GameObject m_MyGameObject;
	
	public int m_MyInt = 75;
	public Vector3 m_MyVector = new Vector3 (20f, 1f, 0f);
}
