/*
 * One talk row, picked by day and shown in postion order.
 */
using UnityEngine;

[System.Serializable]
public class TalkData
{
    public string text = string.Empty;
    public string soundName = string.Empty;
    public int day;
    public int postion;
}
