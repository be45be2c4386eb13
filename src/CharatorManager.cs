/*
 * Awake stores this component in the static Instance, where CharactorBase components register.
 */
using UnityEngine;

public class CharatorManager : ManagerBase
{
    public static CharatorManager Instance;

    void Awake()
    {
        Instance = this;
    }
}
