/*
 * Awake stores this component in the static Instance, where CardBase components register.
 */
using UnityEngine;

public class CardManager : ManagerBase
{
    public static CardManager Instance;

    void Awake()
    {
        Instance = this;
    }
}
