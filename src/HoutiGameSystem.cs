/*
 * Runs the respawn and level-up loops as UniRx streams built in Start. On each frame where isPlay
 * is true and no event runs, an enemy count below systemDefine.maxEnemy schedules CreateUnit after
 * createMarginTime seconds, and First with Repeat resubscribes for the next spawn. When the
 * player's experience reaches nextLevelExp, LevelUpEventStart sets isEvent. That pauses both loops
 * until LevelUpEventEnd clears it.
 */
using UnityEngine;
using System;
using UniRx;




public class HoutiGameSystem : MonoBehaviour
{

    public bool isPlay = true;

    public TimerManager tm;
    public ObjectManager om;
    public LevelManager lm;

    public bool isEvent = false;
    public int nextLevelExp = 0;




    //システム値
    public SystemDefine systemDefine;
    public SystemParam systemParam;



    // Use this for initialization
    void Start()
    {

        //ゲームタイマー取得
        tm = TimerManager.Instance;

        om = ObjectManager.Instance;

        lm = LevelManager.Instance;

        // Computed before the watcher below subscribes, so the first check compares against the
        // threshold for the starting experience.
        nextLevelExp = lm.GetNextLevelExp(om.playerUnit.param.experience);

        //敵のリポップ
        Observable.EveryUpdate()
        .Where(_ => isPlay == true)
        .Where(_ => !isEvent)
        .Select(_ => ObjectManager.Instance.enemyUnitList.Count)
        .Where(enemyCount => enemyCount < systemDefine.maxEnemy)
        .Delay(System.TimeSpan.FromSeconds(systemParam.createMarginTime))
        .First()
        .Repeat()
        .Subscribe(enemyCount => {

            //作る
            CreateUnit();

        }).AddTo(this.gameObject);

        //経験値とレベルアップを監視しイベント発生する
        om.playerUnit.param.ObserveEveryValueChanged(x => om.playerUnit.param.experience)
            .Where(exp => exp >= nextLevelExp)
            .Where(_ => !isEvent)
            .First()
            .Repeat()
            .Subscribe(_ =>
            {
                LevelUpEventStart();

            }).AddTo(this.gameObject);


        //演出終了で通常に戻す
        Observable.Buffer(Observable.EveryUpdate().Where(_ => isEvent == true), Observable.EveryUpdate().Where(_ => !isEvent))
            .Where(x => x.Count > 0)
            .First()
            .Repeat()
            .Subscribe(_ =>
            {
                // Buffer gathers the frames that fall inside an event and closes on each frame
                // without one. A non-empty buffer therefore appears only on the first frame after
                // isEvent goes false.
                Debug.Log("イベント終了");


            }).AddTo(this.gameObject);


    } // End Start

    /// <summary>
    /// ユニットの生成
    /// </summary>
    public void CreateUnit()
    {
        Debug.Log("CreateUnit");

    }

    /// <summary>
    /// 経験値イベントを開始する
    /// </summary>
    public void LevelUpEventStart()
    {

        isEvent = true;

        // Recomputed from the current experience, so the next event waits for the following
        // threshold.
        nextLevelExp = lm.GetNextLevelExp(om.playerUnit.param.experience);

    }

    /// <summary>
    /// 経験値イベントを終了する
    /// </summary>
    public void LevelUpEventEnd()
    {
        isEvent = false;

    }

    /// <summary>
    /// 作る時間かどうかを確認する
    /// </summary>
    public bool CheckCreateTime()
    {
        return false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
