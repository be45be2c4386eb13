/*
 * Awake stores this component in the static Instance, where AudioBase components register.
 */
using UnityEngine;

public class AudioManager : ManagerBase
{
    public static AudioManager Instance;

    void Awake()
    {
        Instance = this;
    }

}  
