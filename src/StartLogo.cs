/*
 * Shows the night title from core.nowDay, then starts the game when its animator reaches
 * TitleAnimEnd. Awake reads core and sets up the watch on si, which Update refreshes each frame.
 * StartGame hands over to core and destroys this object, which ends the polling.
 */
using UnityEngine;
using UniRx;
using DarkTonic.MasterAudio;

//最初の演出
public class StartLogo : MonoBehaviour {

    //--外部スクリプト--//
    public GameCore core;
    public GameSetting setting;
    public Animator anim;
    //------------------//

    //--ゲーム変数--//
    AnimatorStateInfo si;
    //--------------//

    public UILabel label;

    void Awake()
    {
        anim = GetComponent<Animator>();

        core = GameCore.Instance;
        setting = core.setting;

        this.ObserveEveryValueChanged(x => si.nameHash)
            .Where(x => x == Animator.StringToHash("Base Layer.TitleAnimEnd"))
            .First()
            .Subscribe(x => {

                StartGame();

            });


        label.text = string.Format("第{0}夜", core.nowDay);

    }

    public void StartGame()
    {
        core.StartGame();

        Destroy(this.gameObject);
    }


    // Update is called once per frame
    void Update () {

        if(anim != null)
        {
            si = anim.GetCurrentAnimatorStateInfo(0);
        }

	}
}
