/*
 * Evaluates a cubic Bézier curve by distance along it rather than by raw parameter. The
 * constructor samples the curve into a cumulative arc-length table, and point binary-searches that
 * table to turn a length fraction into a parameter.
 */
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
		// Polynomial coefficients, so the curve is aa·t³ + bb·t² + cc·t + a, evaluated in Horner
		// form by bezierPoint.
		this.aa = -a + 3f * (b - c) + d;
		this.bb = 3f * (a + c) - 6f * b;
		this.cc = 3f * (b - a);
		// Precision 0.1 gives 10 segments and an 11-entry table.
		this.len = 1f / precision;
		this.arcLengths = new float[(int)this.len + 1];
		this.arcLengths [0] = 0f;
		Vector3 prevPoint = a;
		float arcLength = 0f;
		for (int i = 1; i <= this.len; i++) {
			Vector3 point = this.bezierPoint (i * precision);
			arcLength += (prevPoint - point).magnitude;
			this.arcLengths [i] = arcLength;
			prevPoint = point;
		}
		this.length = arcLength;
	}

	private float map (float u)
	{
		float targetLength = u * this.arcLengths [(int)this.len];
		int low = 0;
		int high = (int)this.len;
		int index = 0;
		while (low < high) {
			index = low + (int)((high - low) / 2f);
			if (this.arcLengths [index] < targetLength) {
				low = index + 1;
			} else {
				high = index;
			}
		}
		if (this.arcLengths [index] > targetLength) {
			index--;
		}
		if (index < 0) {
			index = 0;
		}
		// Interpolates linearly inside the found segment, then divides by the segment count to get
		// a parameter in 0 to 1.
		return (index + (targetLength - this.arcLengths [index]) / (this.arcLengths [index + 1] - this.arcLengths [index])) / this.len;
	}

	private Vector3 bezierPoint (float t)
	{
		return ((this.aa * t + this.bb) * t + this.cc) * t + this.a;
	}

	public Vector3 point (float t)
	{
		return this.bezierPoint (this.map (t));
	}
}
