using UnityEngine;
using UniRx;

/// <summary>
/// 他動役場の表現
/// </summary>
public class HelpView : MonoBehaviour
{
    public UIPanel panel;

	// Use this for initialization
	void Start () {

        //パネルを取得しておく
        if(panel == null)
        {
            panel = this.gameObject.GetComponent<UIPanel>();
        }

	}

    /// <summary>
    /// すぐ表示する
    /// </summary>
    public void ShowHide(int delayTime = 0)
    {
        //ふわっと出る
        LeanTween.value(this.gameObject, Effect, 0f, 1f, 0.4f).setDelay(delayTime);

        //10秒後にふわっと消える
        LeanTween.value(this.gameObject, Effect, 1f, 0f, 0.4f).setDelay(10f);

    }

    /// <summary>
    /// ふわっと出す
    /// </summary>
    public void ShowView()
    {
        //ふわっと出る
        LeanTween.value(this.gameObject, Effect, 0f, 1f, 0.4f);
    }

    /// <summary>
    /// ふわっと消す
    /// </summary>
    public void HideView()
    {
        //ふわっと消える
        LeanTween.value(this.gameObject, Effect, 1f, 0f, 0.4f);
    }

    /// <summary>
    /// 演出
    /// </summary>
    public void Effect(float value)
    {
        // Drives the NGUI panel's transparency, where 0 is hidden and 1 is fully shown.
        panel.alpha = value;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
