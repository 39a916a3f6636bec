/*
 * Base component for units, with empty virtual hooks for walking, attacking, damage and death that
 * derived types can override. ObjectManager is fetched in Awake.
 */
using UnityEngine;
using UniRx;



public class UnitCore : MonoBehaviour
{

    public bool isDamage = false;


    public ObjectManager om;
    public GameObject unitObject;


    public virtual void RandomWalk()
    {

    }
    public virtual void Attack()
    {

    }

    public virtual void Damage()
    {

    }

    public virtual void Dead()
    {

    }

    void Awake()
    {
        om = ObjectManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
