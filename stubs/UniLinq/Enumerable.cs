// Stand-in for UniLinq: the LINQ operators the scripts call, handed on to System.Linq.
using System;
using System.Collections.Generic;
using System.Linq;
using L = System.Linq.Enumerable;

namespace UniLinq
{
	public static class Enumerable
	{
		public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return L.Where(source, predicate); }
		public static T First<T>(this IEnumerable<T> source) { return L.First(source); }
		public static T Single<T>(this IEnumerable<T> source) { return L.Single(source); }
		public static int Count<T>(this IEnumerable<T> source) { return L.Count(source); }
		public static List<T> ToList<T>(this IEnumerable<T> source) { return L.ToList(source); }
		public static IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key) { return L.OrderBy(source, key); }
		public static IOrderedEnumerable<T> OrderByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key) { return L.OrderByDescending(source, key); }
	}
}
