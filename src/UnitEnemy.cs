using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using Object = UnityEngine.Object;

public class UnitEnemy : UnitCore
{
    public UnitParam param;
    public Subject<Delegate> test = new Subject<Delegate>();

    private void Start()
    {
        param = GetComponent<UnitParam>();

        if (param != null)
        {
            // isDamage is declared outside this class; this stream only runs while the unit is
            // alive and calls Damage each time that flag turns true.
            Observable.EveryUpdate()
                .Where(_ => param.isDead == false)                              //生きていれば
                .Select(_ => isDamage)
                .DistinctUntilChanged()
                .Where(_ => isDamage == true)
                .Subscribe(_ =>
                {
                    Damage();                                                   //行動
                });

            // Throttle waits until life has stayed at or below zero for 600 ms with no further
            // change, and First makes Dead run only once per enemy.
            param.ObserveEveryValueChanged(x => param.life)
                //0以下か
                .Where(x => x <= 0)
                .Throttle(TimeSpan.FromMilliseconds(600))
                .First()
                .Subscribe(_ =>
                {
                    Dead();
                });
        }
    }


    /// <summary>
    /// 撃破時行動
    /// </summary>
    public override void Dead()
    {
        // ObjectManager.playerUnit must already be assigned and carry a param, or this line
        // throws.
        SingletonMonoBehaviour<ObjectManager>.Instance.playerUnit.param.experience += param.experience;
    }
}
