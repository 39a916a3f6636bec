/*
 * Sets each enemy's movement style and AI level for the current night from fixed per-kind tables.
 * Every enemy in the array is checked against three kinds: MOKEI, MONKEY and NINGYO. An enemy of
 * any other kind is left unchanged. Only staytype and aiLevel are written, plus movePostionType
 * for NINGYO on two nights.
 */
using UnityEngine;
using UniLinq;

public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
{

    /// <summary>
    /// エネミーの設定を更新
    /// </summary>
    public void SetEnemySetting(EnemyCore[] enemyList,int nowDay)
    {
        // enemyList must not be null. ToList is used only so that ForEach can walk every element.
        enemyList.ToList().ForEach(x => {
        
            if(x.enemey == EnemyCore.Enemy.MOKEI)
            {
                // MOKEI stays a STOPPER for nights 1 to 3 at levels 1, 1 and 2, so nights 1 and 2
                // match. It walks from night 4 at levels 3, 5 and 6.
                switch (nowDay)
                {
                    case 1:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                    case 2:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                    case 3:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 2;
                        break;
                    case 4:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 3;
                        break;
                    case 5:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 5;
                        break;
                    case 6:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 6;
                        break;
                    // Any other night, such as 0 or 7, falls back to a STOPPER at level 1. All
                    // three kinds use this same fallback.
                    default:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                }
            }
            else if(x.enemey == EnemyCore.Enemy.MONKEY)
            {
                // MONKEY is a level 1 STOPPER only on night 1. It walks on nights 2 to 4 at levels
                // 3, 4 and 5, then becomes a CHANGER on nights 5 and 6 at levels 5 and 6.
                switch (nowDay)
                {
                    case 1:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                    case 2:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 3;
                        break;
                    case 3:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 4;
                        break;
                    case 4:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 5;
                        break;
                    case 5:
                        x.staytype = EnemyCore.StayType.CHANGER;
                        x.aiLevel = 5;
                        break;
                    case 6:
                        x.staytype = EnemyCore.StayType.CHANGER;
                        x.aiLevel = 6;
                        break;
                    default:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                }
            }
            else if(x.enemey == EnemyCore.Enemy.NINGYO)
            {
                // NINGYO mostly stays a STOPPER, but its level jumps to 4 on night 2. It walks only
                // on night 6, where its level drops to 4.
                switch (nowDay)
                {
                    case 1:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                    case 2:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 4;
                        break;
                    case 3:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        // movePostionType is written only on nights 3 and 4. On every other night
                        // it keeps whatever value it had before this call, so a LEFT set earlier
                        // is not undone.
                        x.movePostionType = EnemyCore.PostionType.LEFT;
                        x.aiLevel = 5;
                        break;
                    case 4:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.movePostionType = EnemyCore.PostionType.LEFT;
                        x.aiLevel = 5;
                        break;
                    // Night 5 gives NINGYO its highest level, 6, while it still stays put.
                    case 5:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 6;
                        break;
                    case 6:
                        x.staytype = EnemyCore.StayType.WALKER;
                        x.aiLevel = 4;
                        break;
                    default:
                        x.staytype = EnemyCore.StayType.STOPPER;
                        x.aiLevel = 1;
                        break;
                }
            }

        
        });
    }
}
