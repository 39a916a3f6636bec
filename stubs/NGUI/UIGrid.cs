// Stand-in for NGUI's layout: UIGrid (Reposition in a column) and UIScrollView (SetDragAmount)
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (var child in GetComponentsInChildren<Transform>(true))
		{
			if (child.parent != transform || !child.gameObject.activeSelf) continue;
			var p = child.localPosition;
			child.localPosition = new Vector3(0f, -i * cellHeight, p.z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
	}
}
