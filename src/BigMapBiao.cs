/*
 * Bobs the object by chaining two SequenceTool moves of (0,100,0) and (0,-100,0), each lasting 0.5
 * s. Each OnComplete starts the other move, so the pair repeats.
 */
using UnityEngine;
using DG.Tweening;

public class BigMapBiao : MonoBehaviour {

	// Use this for initialization
	void Start () {

        SequenceTool.AddBaseLocalMove(transform, new Vector3(0, 100, 0.0f), 0.5f).OnComplete(() =>
        {
            moveDown();
        });
    }

    void moveDown()
    {
        SequenceTool.AddBaseLocalMove(transform, new Vector3(0, -100, 0.0f), 0.5f).OnComplete(() =>
       {
           Start();
       });
    }

}
