// Stand-in for NGUI's widgets: UIWidget (color), UILabel (text), UISprite (fillAmount), UITexture (material, width, MakePixelPerfect), UIPanel (alpha)
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Material material;

	public void MakePixelPerfect()
	{
		var tex = material != null ? material.mainTexture : null;
		if (tex == null) return;
		width = tex.width;
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
