/*
 * Drives the room-view camera: its placement, an old-TV screen effect, noise sound and the opening
 * animation. Start switches the TV effect off. On night 1 it triggers rootanim and waits until the
 * base layer reaches StartCameraEnd, read through si, which Update refreshes. It then turns on
 * play, control and UI. A watcher on checkRoomID sets the noizeNomal group volume to 1 when the
 * viewed room is not the player's, and to 0 when it is. SetCameraData moves the camera to a room's
 * camera transform.
 */
using UnityEngine;
using UniRx;
using DarkTonic.MasterAudio;

public class RoomCamera : MonoBehaviour {


    public OLDTVScreen screen;
    public OLDTVTube tube;


    public Animator anim;
    public Animator rootanim;

    //--外部スクリプト--//
    public GameCore core;
    //------------------//

    //--ゲーム変数--//
    AnimatorStateInfo si;
    //--------------//


    void Start ()
    {

        // These GetComponent calls replace any inspector values, so screen, tube and anim must sit
        // on this object. rootanim is not fetched and must be assigned.
        screen = GetComponent<OLDTVScreen>();
        tube = GetComponent<OLDTVTube>();
        anim = GetComponent<Animator>();

        core = GameCore.Instance;


        if(screen != null && tube !=  null) screen.enabled = tube.enabled = false;

        if(core.nowDay == 1)
        {
            //スタートアニメ
            StartAnim();
            // si holds its default until Update runs, so the hash matches only after rootanim
            // actually enters the end state.
            this.ObserveEveryValueChanged(x => si.nameHash)
                .Where(x => x == Animator.StringToHash("Base Layer.StartCameraEnd"))
                .First()
                .Subscribe(x => {

                    //ゲームスタート
                    core.setting.isPlay = true;

                    //プレイヤー操作
                    core.setting.isControl = true;

                    //UIオン
                    core.setting.showUI = true;

                })
                .AddTo(this.gameObject);
        }


        //ノイズ処理の監視
        core.ObserveEveryValueChanged(x => x.checkRoomID)
            .Subscribe(x =>
            {
                //自分の部屋でない場合はノイズ発生
                if(core.checkRoomID != core.GetPlayerRoomID())
                {
                    MasterAudio.GetGroupInfo("noizeNomal").Group.groupMasterVolume = 1;
                }
                else
                {
                    MasterAudio.GetGroupInfo("noizeNomal").Group.groupMasterVolume = 0;
                }
            
            });
            


    }



    /// <summary>
    /// カメラのデータを設定
    /// </summary>
    public void SetCameraData(RoomModel data)
    {


        // If either TV component is missing, only the position and rotation are applied.
        if(screen != null && tube !=  null)
        {

            //くん製印が見えている時はOLDTVをOFFにする
            if (data.isNearTheGoal)
            {
                screen.enabled = tube.enabled = false;
            }
            else
            {
                screen.enabled = tube.enabled = true;
            }

        }

        //位置設定
        gameObject.transform.position = data.roomCameraTransform.position;

        //カメラ向き
        gameObject.transform.rotation = data.roomCameraTransform.rotation;


    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    public void StartAnim()
    {
        rootanim.SetTrigger("TriggerStart");

    }


    /// <summary>
    /// ノイズの開始
    /// </summary>
    public void StartNoize()
    {

        Debug.Log("ノイズ発生");
        anim.SetTrigger("TriggerNoizeStart");

        //ざーっするSE、ループ

        MasterAudio.PlaySound("noizeNomal");
    }

    /// <summary>
    /// ノイズの終了
    /// </summary>
    public void StopNoize()
    {


        Debug.Log("ノイズ終");
        anim.SetTrigger("TriggerNoizeEnd");

        //ざーっするSE、ループ停止

        MasterAudio.StopAllOfSound("noizeNomal");

    }


	// Update is called once per frame
	void Update () {


        // With rootanim unset, si never changes, so the night-1 start never fires.
        if (rootanim != null)
        {
            si = rootanim.GetCurrentAnimatorStateInfo(0);
        }

	}
}
