using UnityEngine;
using UniRx;
using DarkTonic.MasterAudio;

/// <summary>
/// アナログ時計の内容を記載
/// </summary>
public class AnalogClock : MonoBehaviour
{

    public GameObject secBar;
    public GameObject hourBar;

    //--外部スクリプト--//
    public GameCore core;
    //------------------//


    // Use this for initialization
    void Start()
    {
        core = GameCore.Instance;

        //3時間＝10800秒で終了
        this.ObserveEveryValueChanged(x => core.totalTime)
            .Where(x => x >= 10800f)
            .First()
            .Subscribe(x => {

                ShowEffect();


            });

        this.ObserveEveryValueChanged(x => core.totalTime)
            .Subscribe(x => {

                UpdateBar();

            });



    }

    /// <summary>
    /// 演出
    /// </summary>
    public void ShowEffect()
    {

    }

    /// <summary>
    /// バーの動きを設定
    /// </summary>
    void UpdateBar()
    {
        // The hand turns 6 degrees per in-game minute, wrapping each hour. At totalTime 90 it is
        // at 90/60 % 60 * 6 = 9 degrees.
        if (secBar != null) secBar.transform.SetEulerAnglesZ(((core.totalTime / 60) % 60) * 6);
        // The hour hand turns 30 degrees per in-game hour, so after 3 hours, at 10800, it reads
        // 90 degrees. This value does not wrap.
        if (hourBar != null) hourBar.transform.SetEulerAnglesZ(((core.totalTime / 60 / 60)) * 30);
    }
}
