/*
 * Carries one flag telling whether a finished game was won.
 */
using UnityEngine;
public class GameoverMsg
{
    public bool IsWin;
}
