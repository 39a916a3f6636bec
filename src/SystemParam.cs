using UnityEngine;
using UniRx;

/// <summary>
/// Shared singleton that holds alert and button state, along with the loop interval.
/// </summary>
public class SystemParam : SingletonMonoBehaviour<SystemParam>
{

    /// <summary>
    /// アラート表示を使える状態にするかどうか
    /// </summary>
    public bool enableButton = false;

    /// <summary>
    /// ボタン操作で「はい」が押されたかどうか
    /// </summary>
    public bool isYesButtonClick = false;

    /// <summary>
    /// ボタン操作で「いいえ」が押されたかどうか
    /// </summary>
    public bool isNoButtonClick = false;

    /// <summary>
    ///　アラートテキストID
    /// </summary>
    public int targetAlertID;

    /// <summary>
    /// アラートテキストを表示するか
    /// </summary>
    public bool isShowAlert = false;

    /// <summary>
    /// 最終保存
    /// </summary>
    [Tooltip("最終保存時間")]
    public string updateTime;


    /// <summary>
    /// システムのループ時間
    /// </summary>
    [Tooltip("次に作成するまでの時間間隔")]
    public int createMarginTime;

    
}
