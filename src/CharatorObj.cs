/*
 * When the car enters a trigger whose name lacks "mapUnit", it passes that collider's MapUnit id
 * and local position to the parent's CharatorCtrl. The collider must carry a MapUnit.
 */
using UnityEngine;

public class CharatorObj : MonoBehaviour {
    private void OnTriggerEnter(Collider other)
    {
        if(!other.name.Contains("mapUnit"))
        {
            transform.parent.GetComponent<CharatorCtrl>().SetCurrentId(other.transform.GetComponent<MapUnit>().unitPosId,other.transform.localPosition);
        }
    }
}
