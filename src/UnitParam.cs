using UnityEngine;

/// <summary>
/// Per-unit values set in the editor; isDead starts false unless changed there.
/// </summary>
public class UnitParam : MonoBehaviour {

    /// <summary>
    /// 名前
    /// </summary>
    public string name;

    /// <summary>
    /// 体力
    /// </summary>
    public int life;

    /// <summary>
    /// 金
    /// </summary>
    public int money;

    /// <summary>
    /// 経験値
    /// </summary>
    public int experience;

    /// <summary>
    /// 死亡状態
    /// </summary>
    public bool isDead = false;    

}
