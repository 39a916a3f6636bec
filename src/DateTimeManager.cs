/*
 * Wraps DateTime helpers on a scene singleton: comparing a date with the local current time,
 * finding the next future date on a given weekday, shifting dates, month bounds, and weekday names
 * and indexes. The week helpers use a Monday-first order, while CheckDate uses the Sunday-zero
 * numbering of DayOfWeek.
 */
using System;
using UnityEngine;

public class DateTimeManager : SingletonMonoBehaviour<DateTimeManager>
{

	//　時間の比較クラス
	public enum TimeComparisonList
	{
		Future = 0,
		Even = 1,
		Past = 2
	}

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// 時間差をTimeComparisonListで返す
	/// </summary>
	/// <param name="y">年</param>
	/// <param name="m">月</param>
	/// <param name="d">日</param>
	/// <param name="hour">時間</param>
	/// <param name="min">分</param>
	/// <param name="sec">秒</param>
	public TimeComparisonList DateComparison(int y, int m, int d, int hour = 0, int min = 0, int sec = 0)
	{

		TimeComparisonList d1Tod2 = TimeComparisonList.Even;

		// Local time, including the sub-second part, so a date built from whole seconds matches it
		// exactly only rarely.
		DateTime dtNow = System.DateTime.Now;

		// The DateTime constructor throws when any part is out of range, such as month 13 or 30
		// February.
		DateTime dt = new DateTime(y, m, d, hour, min, sec);

		if (dt < dtNow)
		{

			d1Tod2 = TimeComparisonList.Past;
		}
		if (dt == dtNow)
		{

			d1Tod2 = TimeComparisonList.Even;
		}
		if (dt > dtNow)
		{

			d1Tod2 = TimeComparisonList.Future;
		}

		return d1Tod2;

	}

	/// <summary>
	/// 指定した時間・曜日からの日付を抜く
	/// </summary>
	public DateTime getNextWeekDate(DayOfWeek week, int hour, int min, int sec = 0)
	{

		//時間設定
		DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, min, sec);

		//最大7日ループ
		for (int i = 0; i < 7; i++)
		{
			// Tries up to seven days, starting today at the given time. For example, on Monday at
			// 10:00, asking for Monday 9:00 fails today and on the six days after, so the loop
			// ends seven days ahead on the next Monday at 9:00.
			if (DateComparison(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second) == TimeComparisonList.Future && date.DayOfWeek == week)
			{
				break;
			}
			date = date.AddDays(1);
		}

		return date;

	}

	/// <summary>
	/// 時・分・秒を加算した日付を返す
	/// </summary>
	public DateTime AddHourMinSec(DateTime d, int h, int m, int s)
	{
		// Each step returns a new value, and negative amounts move the date back.
		DateTime date = d.AddHours(h);
		date = date.AddMinutes(m);
		date = date.AddSeconds(s);
		return date;
	}

	/// <summary>
	/// 曜日を見て真偽地を返す
	/// </summary>
	/// <param name="date">曜日（日曜0,月曜日　１、・・・・）で判定</param>
	public bool CheckDate(int date, DateTime d)
	{

		bool flg = false;

		// DayOfWeek numbers Sunday as 0 through Saturday as 6, so a date of 1 matches Monday.
		if ((int)d.DayOfWeek == date)
		{
			flg = true;
		}
		return flg;
	}

	/// <summary>
	/// +1日した日付を返す
	/// </summary>
	public DateTime GetNextDay(DateTime d)
	{
		return d.AddDays(1);
	}

	/// <summary>
	/// 指定した月の全日を計算
	/// </summary>
	public int DaysInMonth(DateTime dt)
	{
		return DateTime.DaysInMonth(dt.Year, dt.Month);
	}

	/// <summary>
	/// 指定した月の最初の日を取得
	/// </summary>
	public DateTime BeginOfMonth(DateTime dt)
	{
		// Moves back Day minus 1 days and keeps the time of day, so 15 March 14:00 gives 1 March
		// 14:00.
		return dt.AddDays((dt.Day - 1) * -1);
	}

	/// <summary>
	/// 指定した月の最終の日を取得
	/// </summary>
	public DateTime EndOfMonth(DateTime dt)
	{
		// Unlike BeginOfMonth, the result is at midnight because the time of day is dropped.
		return new DateTime(dt.Year, dt.Month, DaysInMonth(dt));
	}

	/// <summary>
	/// 日付のDayOfWeekに対応したString系を返す
	/// </summary>
	/// <param name="afterPrefix">日付の後付け</param>
	public string ConvertDate(DateTime d, string afterPrefix = "")
	{

		string day = string.Empty;

		// Maps each weekday to its single-character Japanese name.
		switch (d.DayOfWeek)
		{
			case DayOfWeek.Sunday:
				day = "日";
				break;
			case DayOfWeek.Monday:
				day = "月";
				break;
			case DayOfWeek.Tuesday:
				day = "火";
				break;
			case DayOfWeek.Wednesday:
				day = "水";
				break;
			case DayOfWeek.Thursday:
				day = "木";
				break;
			case DayOfWeek.Friday:
				day = "金";
				break;
			case DayOfWeek.Saturday:
				day = "土";
				break;

		}

		// The suffix is appended even when it is empty.
		return day + afterPrefix;

	}


	/// <summary>
	/// 月曜日はじまりのリストで返す
	/// </summary>
	public DayOfWeek[] GetDayOfWeekList()
	{
		// A new array is built on each call, so callers may change it freely.
		DayOfWeek[] dayOfWeek = new DayOfWeek[7]
		{
			DayOfWeek.Monday,
			DayOfWeek.Tuesday,
			DayOfWeek.Wednesday,
			DayOfWeek.Thursday,
			DayOfWeek.Friday,
			DayOfWeek.Saturday,
			DayOfWeek.Sunday	

		};

		return dayOfWeek;
	}

	/// <summary>
	/// 曜日IDを月曜日から考えて返す。
	/// </summary>
	/// <param name="day">DateTime.DateOfWeek型で渡す</param>
	public int GetDayOfWeekID(DayOfWeek day)
	{
		//曜日の取得
		DayOfWeek[] dayofweeks = GetDayOfWeekList();

		//曜日IDを算出
		int dayofweek = -1;

		// The index counts from Monday, so Monday gives 0 and Sunday gives 6. The -1 stays only
		// for a value outside the seven named days.
		for (int i = 0; i < dayofweeks.Length; i += 1)
		{
			if (day == dayofweeks[i])
			{
				dayofweek = i;
				break;
			}
		}

		return dayofweek;
	}
}
