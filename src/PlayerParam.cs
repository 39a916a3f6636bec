using UnityEngine;


/// <summary>
/// Player data set in the editor; each Tooltip text shows on hover in the inspector.
/// </summary>
public class PlayerParam : MonoBehaviour
{
    /// <summary>
    /// 名前
    /// </summary>
    [Tooltip("名前")]
    public string userName;

    /// <summary>
    /// 所持金
    /// </summary>
    [Tooltip("所持金")]
    public int money;

    /// <summary>
    /// 経験値
    /// </summary>
    [Tooltip("経験値")]
    public int experience;  
}
