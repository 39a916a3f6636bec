/*
 * Saves the current time as ticks under lastPlayTimer when the app pauses or quits, and reports
 * whether that saved day is before today as a daily login check.
 */
using UnityEngine;
using System;

public class TimerManager : SingletonMonoBehaviour<TimerManager> {

    private long nowTime;
    private long loadTime;

	// Use this for initialization
	void Start () {
	
	}

    /////////
    /// ログイン報酬チェック
    /////////
    public bool dailyLoginCheck()
    {
        //ロード
        load();

        // Only calendar days are compared. With nothing saved the ticks are 0, which is year 1, so
        // the check is true.
        return new DateTime(loadTime).Date < DateTime.Now.Date;
    }

    //記録読み込み
    public void load()
    {
        //保存されている時間の取得
        var savedTicks = PlayerPrefs.GetString("lastPlayTimer", "0");
        //long型に変換
        loadTime = Convert.ToInt64(savedTicks);

    }

    /////////
    /// 現在時刻の記録
    /////////
    //記録場所その１
    void OnApplicationPause()
    {
        checkTime();
    }
    //記録場所その２
    void OnApplicationQuit()
    {
        checkTime();
    }

    void checkTime() {
        nowTime = System.DateTime.Now.Ticks;
        // Ticks are saved as a string, which load later parses back into a long.
        PlayerPrefs.SetString("lastPlayTimer", nowTime.ToString());
    }
}
