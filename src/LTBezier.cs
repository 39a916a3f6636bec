using UnityEngine;

public class LTBezier
{
	public float length;

	private Vector3 a;
	private Vector3 aa;
	private Vector3 bb;
	private Vector3 cc;
	private float len;
	private float[] arcLengths;

	public LTBezier (Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision)
	{
		this.a = a;
		// aa, bb and cc are the cubic Bezier in power form, so bezierPoint can evaluate it by
		// Horner's rule.
		this.aa = -a + 3f * (b - c) + d;
		this.bb = 3f * (a + c) - 6f * b;
		this.cc = 3f * (b - a);
		this.len = 1f / precision;
		// With precision 0.25, len is 4 and there are 5 cumulative chord lengths.
		this.arcLengths = new float[(int)this.len + 1];
		this.arcLengths [0] = 0f;
		Vector3 vector = a;
		float num = 0f;
		for (int i = 1; i <= this.len; i++) {
			Vector3 vector2 = this.bezierPoint ((float)i * precision);
			num += (vector - vector2).magnitude;
			this.arcLengths [i] = num;
			vector = vector2;
		}
		this.length = num;
	}

	private float map (float u)
	{
		// u is a fraction of the total length. For {0,1,3,6,10} and u 0.5, the target is 5: the
		// search finds 6, steps back to index 2, and returns (2+2/3)/4, about 0.667.
		float num = u * this.arcLengths [(int)this.len];
		int num2 = 0;
		int num3 = (int)this.len;
		int num4 = 0;
		while (num2 < num3) {
			num4 = num2 + (int)(((float)num3 - (float)num2) / 2f);
			if (this.arcLengths [num4] < num) {
				num2 = num4 + 1;
			} else {
				num3 = num4;
			}
		}
		if (this.arcLengths [num4] > num) {
			num4--;
		}
		if (num4 < 0) {
			num4 = 0;
		}
		return ((float)num4 + (num - this.arcLengths [num4]) / (this.arcLengths [num4 + 1] - this.arcLengths [num4])) / this.len;
	}

	private Vector3 bezierPoint (float t)
	{
		return ((this.aa * t + this.bb) * t + this.cc) * t + this.a;
	}

	/// <summary>
	/// Equal steps of t give roughly equal distances along the curve.
	/// </summary>
	public Vector3 point (float t)
	{
		return this.bezierPoint (this.map (t));
	}
}
