using UnityEngine;

public class MapManager : ManagerBase
{
    public static MapManager Instance;

    void Awake()
    {
        // MapBase subclasses call Instance in Bind, so this Awake must run before theirs.
        Instance = this;
    }
}
