/*
 * Singleton registry holding the player unit and the enemy units.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : SingletonMonoBehaviour<ObjectManager>
{
    public UnitPlayer playerUnit;
    public List<UnitEnemy> enemyUnitList = new List<UnitEnemy>();

}
