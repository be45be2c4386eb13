/*
 * Whichever UIManager runs Awake last becomes the static Instance that panels bind through.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : ManagerBase
{
    public static UIManager Instance;
    void Awake()
    {
        Instance = this;
    }
}
