using UnityEngine;

/// <summary>
/// MonoBehaviourを継承したクラスをシーンに1つだけ配置できるシングルトン化するクラス<br />
/// staticなInstanceを通じてインスタンスにアクセスできる
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour
{
	// インスタンス
	private static T instance;

	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	public static T Instance
	{
		get
		{
			// The lookup result is cached. If no object is found, an error is logged, null is
			// returned, and the search runs again on the next access.
			if (instance == null)
			{
				// インスタンスを探す
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					// それでもない場合はエラーを出す
					Debug.LogError(typeof(T) + "is nothing");
				}
			}

			return instance;
		}
	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	protected void Awake()
	{

		CheckInstance();
	}

	/// <summary>
	/// インスタンスがすでに存在しているか確認する
	/// </summary>
	protected bool CheckInstance()
	{
		// Any duplicate destroys only this component, not its GameObject.
		if (this == Instance)
		{
			// すでに存在しているインスタンスの場合はTrue
			return true;
		}
		// まだ存在していないインスタンスの場合はFalse

		Destroy(this);

		return false;
	}
}
