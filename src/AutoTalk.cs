/*
 * Plays scripted talk lines on a label, one at a time. Each start method loads the talk asset at
 * dataPath, keeps the rows for one day sorted by postion, and starts a UniRx interval that shows
 * the next row and plays its sound. When the interval completes, the label is cleared and
 * talkComplete is set. nowPos is the shared cursor into the row list, and both methods reset it to
 * 0.
 */
using UnityEngine;
using UniRx;
using UniLinq;
using DarkTonic.MasterAudio;

public class AutoTalk : MonoBehaviour
{

    public UILabel label;
    public float talkWaitTime = 1;
    public int nowPos;
    public bool talkComplete = false;

    //最初の案内のデータファイル
    public string dataPath = "Data/TalkData";

    void Awake()
    {
        //最初はテキストをからっぽにしておく
        label.text = string.Empty;
    }

    /// <summary>
    /// 最終日会話をする
    /// </summary>
    public void TalkStartEnding()
    {

        // If no Entity_TalkData asset is found at dataPath, the as-cast yields null and the next
        // line throws.
        var talkData = Resources.Load(dataPath) as Entity_TalkData;

        // Rows tagged day 100 are the ending set, while TalkStart picks rows by GameCore's nowDay
        // instead.
        var textList = talkData.param.Where(x => x.day == 100).OrderBy(x => x.postion).ToList();

        if (textList.Count > 0)
        {

            nowPos = 0;

            // One line is shown each talkWaitTime seconds. The first line appears only after the
            // first interval, and Take stops the timer one interval after the last line.
            Observable.Interval(System.TimeSpan.FromSeconds(talkWaitTime))
            .Take(textList.Count + 1)
            .Where(x => x < textList.Count)
            .Subscribe(x => {

                label.text = textList[nowPos].text;

                // An empty soundName, which is the TalkData default, or the word none leaves the
                // line silent.
                if (textList[nowPos].soundName.Length > 0 && textList[nowPos].soundName != "none")
                {
                    MasterAudio.PlaySound(textList[nowPos].soundName);
                }

                nowPos++;

            }, ex => { }, () => {

                label.text = string.Empty;

                // Nothing shown here sets talkComplete back to false.
                talkComplete = true;

            });
        }
    }

    /// <summary>
    /// 会話の開始
    /// </summary>
    public void TalkStart()
    {

        //ノイズ演出のSE鳴らす
        MasterAudio.PlaySound("noizeTalk");


        var talkData = Resources.Load(dataPath) as Entity_TalkData;
        
        var textList = talkData.param.Where(x => x.day == SingletonMonoBehaviour<GameCore>.Instance.nowDay).OrderBy(x => x.postion).ToList();

        if (textList.Count > 0)
        {

            nowPos = 0;

            // For three rows and a talkWaitTime of 1, rows appear at 1, 2 and 3 seconds. The
            // fourth tick is filtered out, and then the stream completes and runs the ending
            // block.
            Observable.Interval(System.TimeSpan.FromSeconds(talkWaitTime))
                .Take(textList.Count + 1)
                .Where(x => x < textList.Count)
                .Subscribe(x => {

                label.text = textList[nowPos].text;

                if(textList[nowPos].soundName.Length > 0 && textList[nowPos].soundName != "none")
                {
                    MasterAudio.PlaySound(textList[nowPos].soundName);
                }

                nowPos++;

            }, ex => { }, () => {

                    label.text = string.Empty;

                    MasterAudio.StopAllOfSound("noizeTalk");

                    MasterAudio.PlaySound("noizeEnd");

                    talkComplete = true;

                });
        }


    }


    /// <summary>
    /// 会話の終了
    /// </summary>
    public void TalkEnd()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
