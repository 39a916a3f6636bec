/*
 * Loads an image from a local path through WWW, puts it on a UITexture with a new unlit
 * transparent material, fixes its width at 480 and calls complete with itself.
 */
using UnityEngine;
using System.Collections;

public class WebImageDisplay : MonoBehaviour
{
	public UITexture sprite;
	public loadOnComplete complete;
	public Texture texture;
	public delegate void loadOnComplete(WebImageDisplay wid);


	/// <summary>
	/// Image URL
	/// </summary>
	public string imageUrl = string.Empty;

    // Use this for initialization
    void Start()
	{

		// Falls back to a UITexture on the same GameObject when none is assigned.
		if (sprite == null)
		{

			sprite = GetComponent<UITexture>();

			if (sprite == null)
			{
				return;
			}

		}

	}

	public void Load()
	{
        Debug.Log("[LOAD URL]:" + imageUrl);
		StartCoroutine(LoadImage("file://" + imageUrl));
	}

	public IEnumerator LoadImage(string imageUrl)
	{

		WWW loader = new WWW(imageUrl);

		yield return loader;

		if (loader.error == null){

			var shader = Shader.Find("Unlit/Transparent Colored");
			if (shader != null)
			{
				Material m = new Material(shader);
				m.mainTexture = loader.texture;

				sprite.material = m;
				sprite.color = Color.white;
				sprite.MakePixelPerfect();
			}

			// The width is set even when the shader was not found.
			sprite.width = 480;

			if (complete != null){
				complete(this);
			}

		}
		// The loader is disposed whether or not the download failed.
		loader.Dispose();
    }
}
