/*
 * Shows and hides a popup that scales open and shut, driven by polling the shared SystemParam
 * flags every frame. Each flag stream first checks that targetAlertID equals alertID, so several
 * windows can share one set of flags and only the targeted one reacts. When isShowAlert turns true
 * the window calls Show, and when it turns false it calls Close. While the window is shown and
 * buttons are enabled, yes and no clicks go to ButtonClick. Tap detection on a UIButton writes the
 * same flags to raise alert 1.
 */
using UnityEngine;
using UniRx;
using System;
using System.Linq;

public class AlertWindow : MonoBehaviour
{
    /// <summary>
    /// Overwritten with the SystemParam singleton in Start, so any Inspector value is replaced.
    /// </summary>
    public SystemParam _sys;
    /// <summary>
    /// 対象のアラートのID
    /// </summary>
    public int alertID;

    /// <summary>
    /// Duration in seconds shared by the opening and closing tweens.
    /// </summary>
    public float showEffectTime = 0.2f;

    /// <summary>
    /// 出てくるボタンがはいいいえだけか
    /// </summary>
    public bool isOneButtonMode;

    private bool isLongTap;

    // Use this for initialization
    void Start()
    {
        // The window starts hidden. These EveryUpdate streams end with this object, but they keep
        // polling while it is inactive.
        gameObject.SetActive(false);
        _sys = SingletonMonoBehaviour<SystemParam>.Instance;

        // DistinctUntilChanged lets the first targeted frame's value through. If isShowAlert is
        // already true then, the window opens at once, and after that it opens only on each later
        // false-to-true change.
        Observable.EveryUpdate()
            .Where(_ => _sys.targetAlertID == alertID)
            .Select(_ => _sys.isShowAlert)
            .DistinctUntilChanged()
            .Where(x => x == true)
            .Subscribe(_ =>
            {
                Show();
            }).AddTo(this.gameObject);


        // By the same rule, the first targeted frame with isShowAlert false also runs Close.
        Observable.EveryUpdate()
        .Where(_ => _sys.targetAlertID == alertID)
        .Select(_ => _sys.isShowAlert)
        .DistinctUntilChanged()
        .Where(x => x == false)
        .Subscribe(_ =>
        {
            Close();
        }).AddTo(this.gameObject);

        // Fires once for each false-to-true change of isYesButtonClick among the frames that pass
        // the earlier filters, and is skipped when the no flag is also set.
        Observable.EveryUpdate()
            .Where(_ => _sys.targetAlertID == alertID)
            .Where(_ => _sys.isShowAlert == true)
            .Where(_ => _sys.enableButton == true)
            .Select(_ => _sys.isYesButtonClick)
            .DistinctUntilChanged()
            .Where(x => x == true)
            .Where(_ => _sys.isNoButtonClick == false)
            .Subscribe(_ =>
            {
                ButtonClick(true);
            }).AddTo(this.gameObject);



        Observable.EveryUpdate()
            .Where(_ => _sys.targetAlertID == alertID)
            .Where(_ => _sys.isShowAlert == true)
            .Where(_ => _sys.enableButton == true)
            .Select(_ => _sys.isNoButtonClick)
            .DistinctUntilChanged()
            .Where(x => x == true)
            .Where(_ => _sys.isYesButtonClick == false)
            .Subscribe(_ =>
            {
                ButtonClick(false);
            }).AddTo(this.gameObject);

        // First ends the stream after the first frame the flag is true, so later toggles are not
        // seen.
        Observable.EveryUpdate().Where(_ => isOneButtonMode == true).First()
            .Subscribe(_ =>
            {
                SetOneButtonMode();
            }).AddTo(this.gameObject);

        // Replaces any Inspector value of button. GameObject.Find returns null when no active
        // object has this name, and GetComponent then throws.
        button = GameObject.Find("bbb").GetComponent<UIButton>();

        // ボタンが押され続けているフレームを感知して、ボタンが押され続けているかを調べる。
        // 毎フレーム、Buttonが押されているかを調べるストリーム
        var buttonTouchCheckStream = Observable.EveryUpdate()
            .Where(_ => button.state == UIButtonColor.State.Pressed)
            .Buffer(Observable.EveryUpdate().Where(_ => button.state != UIButtonColor.State.Pressed))
            .Where(x => x.Count > 0);

        // 1度目のボタンダウンから300ms以内に行われた2度目のボタンダウンを検知する。
        buttonTouchCheckStream
            .Buffer(buttonTouchCheckStream.Throttle(TimeSpan.FromMilliseconds(300)))

            // throttle間隔以内に3回以上ボタンが押されたらダブルタップ失敗とする。
            // 0回はありえないが1回とはダブルクリックしなかったことを意味する。
            .Where(x => x.Count == 2)
            .First()

            // デバッグ用にwhileでループさせる。普通は一回購読したら解除する。
            .Repeat()
            .Subscribe(_ =>
            {
                // Each press is one list of pressed frames, closed by the next unpressed frame.
                // The outer buffer collects presses until 300 ms pass with no new press, so two
                // quick presses give a count of 2.
                _sys.targetAlertID = 1;
                _sys.isShowAlert = true;
                Debug.Log("ダブルタップ！");
            }).AddTo(this.gameObject);

        // 繰り返しCountが1回の場合シングルタップに該当する
        // つまり、ダブルタップ出ない場合こちらが有効になる

        buttonTouchCheckStream
        .Buffer(buttonTouchCheckStream.Throttle(TimeSpan.FromMilliseconds(300)))

        // throttle間隔以内に3回以上ボタンが押されたらダブルタップ失敗とする。
        // 0回はありえないが1回とはダブルクリックしなかったことを意味する。
        .Where(x => x.Count == 1)
        .First()

            // デバッグ用にwhileでループさせる。普通は一回購読したら解除する。
            .Repeat()
        .Subscribe(_ =>
        {
            // A count of 1 is a single tap. Writing isShowAlert true while it is already true
            // causes no new Show, because of the distinct check.
            _sys.targetAlertID = 1;
            _sys.isShowAlert = true;
            Debug.Log("タップ！");
        }).AddTo(this.gameObject);
    }

    public UIButton button;

    /// <summary>
    /// ボタンが押されたらトリガー
    /// </summary>
    /// <param name="isYesClick"></param>
    public void ButtonClick(bool isYesClick = true)
    {
        // Only logs which button was reported.
        if (isYesClick)
        {
            Debug.Log("YES");

        }
        else
        {
            Debug.Log("NO");
        }
    }

    /// <summary>
    /// 演出付きで表示
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        // Starts with a height of zero so the window grows vertically to full size.
        transform.localScale = new Vector3(1, 0, 1);
        TweenScale.Begin(gameObject, showEffectTime, new Vector3(1, 1, 1));

        // Drops the CloseComplete handler left by Close, so an interrupted close does not
        // deactivate the window when this opening tween ends.
        EventDelegate.Remove(GetComponent<TweenScale>().onFinished, CloseComplete);
    }

    /// <summary>
    /// 演出付きで非表示
    /// </summary>
    public void Close()
    {
        transform.localScale = new Vector3(1, 1, 1);
        TweenScale.Begin(gameObject, showEffectTime, new Vector3(1, 0, 1));

        // Set replaces the finish handlers rather than adding one, so repeated Close calls attach
        // CloseComplete just once.
        EventDelegate.Set(GetComponent<TweenScale>().onFinished, CloseComplete);
    }

    public void CloseComplete()
    {
        // The window's polling streams keep running after it is deactivated.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// OneButtonに切り替え
    /// </summary>
    public void SetOneButtonMode()
    {
        Debug.Log("oneButtonMode");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
