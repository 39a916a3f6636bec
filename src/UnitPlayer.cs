using UnityEngine;
using UniRx;
using DG.Tweening;

public class UnitPlayer : UnitCore
{
    /// <summary>
    /// Holds the experience that defeated enemies add to in UnitEnemy.Dead.
    /// </summary>
    public PlayerParam param;
    // Use this for initialization
    void Start()
    {

    }
}
