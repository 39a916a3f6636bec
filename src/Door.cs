/*
 * Slides a door model open or shut and keeps draining the player's gauge while the door is shut.
 * OpenDoor and CloseDoor tween doorModel's local Z to 1.79 or 0.55 over 0.2 seconds and play a
 * sound. They return early when isOpen already matches, so repeated calls do nothing. lt holds the
 * running tween so that a new move can cancel it. When PlayerCore reports overheating, the door is
 * forced open, which also stops the per-frame drain.
 */
using UnityEngine;
using System.Linq;
using UniRx.Async;
using UniRx;
using DarkTonic.MasterAudio;
using UniRx.Async.Triggers;

public class Door : MonoBehaviour
{

    PlayerCore pc;

    public bool isOpen = false;

    public DoorType type = DoorType.LEFT;

    public GameObject doorModel;

    //--外部スクリプト--//
    public GameCore core;
    //------------------//


    //--ゲーム変数--//
    LTDescr lt;
    //--------------//

    void Start()
    {

        core = GameCore.Instance;
        pc = PlayerCore.Instance;

        // Fires each time isOverHeat turns true. Passing true keeps OpenDoor from cancelling the
        // running tween.
        this.ObserveEveryValueChanged(x => pc.isOverHeat)
            .Where(x => x == true)
            .Subscribe(x => {

                OpenDoor(true);


            });



        // The gauge drains at half the gaze rate while the door is closed and not overheating.
        Observable.EveryUpdate().Where(x => !isOpen).Where(x => !pc.isOverHeat).Subscribe(x => {

            pc.UseGaze(0.5f);

        }).AddTo(this.gameObject);

    }


    public enum DoorType
    {
        LEFT,
        RIGHT,
    }

    /// <summary>
    /// ドアを開くか締めるか切り替える
    /// </summary>
    public void DoorToggle()
    {
        // isOpen alone picks the direction, even while a previous tween is still moving.
        if (!isOpen)
        {
            OpenDoor();
        }
        else
        {
            CloseDoor();
        }

    }


    /// <summary>
    /// ドアを開く
    /// </summary>
    public void OpenDoor(bool isOverHeat = false)
    {
        Debug.Log("open:" + type.ToString());
        if (isOpen)
        {
            return;
        }

        isOpen = true;

        if(lt != null && !isOverHeat)
        {
            lt.cancel();
        }

        lt = LeanTween.moveLocalZ(doorModel, 1.79f, 0.2f)
          .setEase(LeanTweenType.linear);

        //襖開くSE
        MasterAudio.PlaySound("fusumaOpen");
    }

    /// <summary>
    /// ドアを閉める
    /// </summary>
    public void CloseDoor()
    {
        Debug.Log("close:" + type.ToString());
        if (!isOpen)
        {
            return;
        }

        isOpen = false;

        if(lt != null)
        {
            lt.cancel();  
        }


         lt = LeanTween.moveLocalZ(doorModel, 0.55f, 0.2f)
          .setEase(LeanTweenType.linear);

        //襖のSE
        MasterAudio.PlaySound("fusumaClose");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
