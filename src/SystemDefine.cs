using UnityEngine;

/// <summary>
/// システム設定を記録。この値を編集したら再起動する必要がある
/// </summary>
public class SystemDefine :MonoBehaviour
{

    /// <summary>
    /// 最大敵キャラ
    /// </summary>
    [Tooltip("表示される最大ユニット数")]
    public int maxEnemy = 10;

    /// <summary>
    /// 最大資金
    /// </summary>
    [Tooltip("所持金最大値")]
    public int maxMoneyValue = 99999;
}
