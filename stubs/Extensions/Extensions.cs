// Stand-in for the author's outside utilities: Transform extensions SetLocalScaleY, SetEulerAnglesZ and the array extension Shuffle
using UnityEngine;

public static class TransformExtensions
{
	public static void SetLocalScaleY(this Transform transform, float y)
	{
		var s = transform.localScale;
		transform.localScale = new Vector3(s.x, y, s.z);
	}

	public static void SetEulerAnglesZ(this Transform transform, float z)
	{
		var e = transform.eulerAngles;
		transform.eulerAngles = new Vector3(e.x, e.y, z);
	}
}

public static class ArrayExtensions
{
	public static T[] Shuffle<T>(this T[] array)
	{
		var result = (T[])array.Clone();
		for (int i = result.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			var tmp = result[i];
			result[i] = result[j];
			result[j] = tmp;
		}
		return result;
	}
}
