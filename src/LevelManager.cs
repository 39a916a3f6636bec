/*
 * Turns an experience total into a level using levelList, where entry i is the experience needed
 * for level i.
 */
using DG.Tweening.Core;
using LitJson;
using UnityEngine;

public class LevelManager : SingletonMonoBehaviour<LevelManager>
{
    public int[] levelList;


    /// <summary>
	/// 経験値表から現在のLevelを取得
	/// </summary>
    
	public int GetNowLevel(int playerExp)
    {
        int nowLevel = 0;
        for(int i = 0; i < levelList.Length; i++)
        {
            // Keeps the last index whose threshold is met. With {0,10,30} and 15 experience the
            // result is level 1, and below every threshold it is level 0.
            if(levelList[i] <= playerExp)
            {
                nowLevel = i;
            }
        }
		Debug.Log("GetNowLevel:" + nowLevel);
        return nowLevel;
    }


	/// <summary>
	/// 次のLevelの経験値を取得
	/// </summary>
  
	public int GetNextLevelExp(int playerExp)
    {
        int nowLevel = GetNowLevel(playerExp);
        nowLevel ++;

        int nextExp = 0;

        if(levelList.Length>nowLevel)
        {
           nextExp = levelList[nowLevel];
        }else
        {
            // Past the last level there is no next threshold.
            nextExp = int.MaxValue;
        }
		Debug.Log("nextExp:" + nextExp);

        return nextExp;
    }
}
