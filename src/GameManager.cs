/*
 * Holds an inspector-editable array of CustomArrays. Each one wraps a serializable float array
 * with a read-only indexer, and the parameterless constructor creates four elements.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public CustomArrays[] Arrays;



}
[System.Serializable]
public class CustomArrays
{
    public float[] Array;
    public float this[int index]
    {
        get
        {
            return Array[index];
        }
    }
    public CustomArrays()
    {
        Array = new float[4];
    }
    public CustomArrays(int length)
    {
        Array = new float[length];
    }

}
