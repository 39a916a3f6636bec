using UnityEngine;

/// <summary>
/// Viewport panels let you replace the camera's viewport rect with the provided one, allowing nested viewports.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Optional source camera. If fullSize is specified then the camera's orthographic Size will be updated.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Optional top-left point used to determine the viewport rect.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Optional bottom-right point used to determine the viewport rect.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Full size is the orthographic camera's size when the viewport's height is at 100%.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera>();

		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rects are normalized with the origin at bottom-left, so y comes from the
			// bottom-right point. E.g. tl=(100,500), br=(300,200) on a 400x800 screen gives
			// x=0.25, y=0.25, w=0.5, h=0.375.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Size scales with the rect height, so world units per pixel match a full-height view.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
