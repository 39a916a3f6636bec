using UnityEngine;
using UniRx;
using UniLinq;
using DarkTonic.MasterAudio;

/// <summary>
/// Serializable so it can be edited in the inspector. The position and rotation default to zero.
/// </summary>
[System.Serializable]
public class RoomPostion
{
    public int roomID;
    public int animID;

    public Vector3 postion = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
}

/// <summary>
/// 部屋のパスと、カメラのアルゴリズムを決める入力値を保持しておく
/// </summary>
public class RoomModel : MonoBehaviour
{
    /// <summary>
    /// 部屋のID
    /// </summary>
    public int roomID;

    /// <summary>
    /// 部屋の名前
    /// </summary>
    public string roomName;

    /// <summary>
    /// この部屋の物体
    /// </summary>
    public GameObject roomObject;

    /// <summary>
    /// 部屋の重要度。ゴーストは高い場所に止まりやすい
    /// </summary>
    public float importantPoint;

    /// <summary>
    /// カメラ位置
    /// </summary>
    public Transform roomCameraTransform;

    /// <summary>
    /// 部屋の終点
    /// </summary>
    public EnemyCore.PostionType posType = EnemyCore.PostionType.NONE;

    /// <summary>
    /// 次に配置可能な部屋たちのリスト
    /// </summary>
    public int[] nextRoomIDList;

    /// <summary>
    /// 戻り時に行き先となる部屋のリスト
    /// </summary>
    public int[] backRoomIDList;


    //代入で管理するフラグ
    public bool isStartPostion; //スタート地点なのかどうか
    /// <summary>
    /// These flags are assigned from outside this class. Nothing here checks that left and right
    /// are not both set.
    /// </summary>
    public bool isEndPostionLeft; //ゴーストの終点は左か
    public bool isEndPostionRight; //ゴーストのラストは右か
    /// <summary>
    /// RoomCamera turns the old-TV effect off for rooms with this flag set.
    /// </summary>
    public bool isNearTheGoal; //ゴールの近くか



    //--外部スクリプト--//
    public GameCore core;
    //------------------//


    void Awake()
    {
        // The room object is always this component's own GameObject, replacing any inspector
        // value.
        roomObject = this.gameObject;


        // Each room needs a child named "CameraPostion". Without it, FindChild returns null and
        // the .transform access throws.
        roomCameraTransform = roomObject.transform.FindChild("CameraPostion").transform;

    }

    // Update is called once per frame
    void Update()
    {

        


    }
}
