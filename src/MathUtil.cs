using System;
using UnityEngine;

public class MathUtil {

	/// <summary>
	/// 最小値
	/// </summary>
	public float minValue = 0.0f;
	/// <summary>
	///  最大値
	/// </summary>
	public float maxValue = 100.0f;

	/////////
	/// 引数の値からパーセントを割り出す
	/////////
	public float GetPercentage(float value)
	{
		if (minValue > maxValue)
		{
			throw new ArgumentException("[ERROR]minValueの値がmaxValueの値を超えています");
		}

		// The same formula holds for a negative or a positive minimum. With min -50 and max 100, a
		// value of 50 gives 66.7.
		return ((value - minValue) / (maxValue - minValue)) * 100;
	}

	/////////
	/// パーセンテージの値を引数から調べる
	/////////
	public float GetPercentageValue(float percent)
	{
		//値の範囲を0〜100に補正
		percent = Mathf.Clamp(percent, 0, 100);
		// With min 100 and max 200, 50 percent gives 150.
		return minValue + GetOneSize() * percent;
	}


	/////////
	/// １目盛りのサイズを調べる
	/////////
	public float GetOneSize()
	{
		if (minValue > maxValue)
		{
			throw new ArgumentException("[ERROR]minValueの値がmaxValueの値を超えています");
		}
		return (maxValue - minValue) / 100f;
	}

	/// <summary>
	/// 引数の値を、最小値から最大値の範囲の値として返す
	/// </summary>
	public float GetConvertValue(float value, float min, float max)
	{
		if (min > max)
		{
			throw new ArgumentException("[ERROR]minの値がmaxの値を超えています");
		}
		if (minValue > maxValue)
		{
			throw new ArgumentException("[ERROR]minValueの値がmaxValueの値を超えています");
		}

		//0.01〜１の値
		var percent = GetPercentage(value) * 0.01f;

		Debug.Log("percent=" + percent);
		//最大 - 最小 = 範囲
		var range = max - min;
		// percent is not clamped, so inputs past the range give results outside min and max.
		var offset = range * percent;
		return min + offset;
	}
}
