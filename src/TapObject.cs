/*
 * Sets onTap after a quick double click on the object named targetName. On each frame where play
 * is on, the game is neither over nor cleared, control is allowed and onTap is still false, a left
 * click is raycast from the main camera. Hits on the matching object are passed on.
 */
using UnityEngine;
using UniRx;
using System;
using UniRx.Triggers;
using UniRx.Async;

public class TapObject : MonoBehaviour
{

    /// <summary>
    /// タップ対象
    /// </summary>
    public string targetName;

    /// <summary>
    /// タップ判定をする
    /// </summary>
    public bool onTap;

    //--外部スクリプト--//
    public GameCore core;
    public GameSetting setting;
    //------------------//

    void Start()
    {

        var col = new RaycastHit();


        core = GameCore.Instance;
        setting = core.setting;

        var trigger = this.gameObject.AddComponent<ObservableUpdateTrigger>();

        var tap =
            trigger
            .UpdateAsObservable()
            .Where(_ => setting.isPlay == true)
            .Where(_ => !setting.isGameOver)
            .Where(_ => !setting.isGameClear)
            .Where(x => setting.isControl == true)
            .Where(x => !onTap)
            .Where(x => Input.GetMouseButtonDown(0) == true)
            .Select(x => Camera.main.ScreenPointToRay(Input.mousePosition))
            .Where(x => Physics.Raycast(x, out col))
            .Select(x => col.collider.gameObject)
            .Where(x => x.name == targetName);

        // Throttle closes a buffer once clicks stop for 200 ms. Two hits 150 ms apart form one
        // buffer of two, but hits 300 ms apart do not.
        tap
        .Buffer(tap.Throttle(TimeSpan.FromMilliseconds(200)))
        .Where(x => x.Count >= 2)
        .Subscribe(
            x =>
            {
                onTap = true;
            });
    }
}
