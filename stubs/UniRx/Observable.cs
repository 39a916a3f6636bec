// Stand-in for UniRx's Observable operators, Subscribe, AddTo and ObserveEveryValueChanged, over System.Reactive.
extern alias rx;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Rx = rx::System.Reactive.Linq.Observable;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<long> EveryUpdate()
		{
			return EveryFrame<long>(o => { long n = 0; return () => o.OnNext(n++); }, false);
		}

		public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) { return Rx.Timer(dueTime, period, GameTimeScheduler.Instance); }
		public static IObservable<long> Interval(TimeSpan period) { return Rx.Interval(period, GameTimeScheduler.Instance); }

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
		public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) { return Rx.Select(source, selector); }
		public static IObservable<T> First<T>(this IObservable<T> source) { return Rx.FirstAsync(source); }
		public static IObservable<T> Repeat<T>(this IObservable<T> source) { return Rx.Repeat(source); }
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Delay(source, dueTime, GameTimeScheduler.Instance); }
		public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Throttle(source, dueTime, GameTimeScheduler.Instance); }
		public static IObservable<IList<T>> Buffer<T, TClose>(this IObservable<T> source, IObservable<TClose> closing) { return Rx.Buffer<T, TClose>(source, closing); }
		public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) { return Rx.DistinctUntilChanged(source); }
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) { return Rx.Do(source, onNext); }
		public static IObservable<T> Take<T>(this IObservable<T> source, int count) { return Rx.Take(source, count); }
		public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.TakeUntil<T, TOther>(source, other); }
		public static IObservable<T> SkipUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.SkipUntil<T, TOther>(source, other); }

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return Subscribe(source, onNext, e => ExceptionDispatchInfo.Capture(e).Throw(), () => { });
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			return rx::System.ObservableExtensions.SubscribeSafe(source, new Subscriber<T>(onNext, onError, onCompleted));
		}

		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) disposable.Dispose();
			else gameObject.Destroyed += disposable.Dispose;
			return disposable;
		}

		public static IObservable<TProp> ObserveEveryValueChanged<TSource, TProp>(this TSource source, Func<TSource, TProp> selector) where TSource : class
		{
			var weak = new WeakReference<TSource>(source);
			return EveryFrame<TProp>(o =>
			{
				var comparer = EqualityComparer<TProp>.Default;
				var last = default(TProp);
				var first = true;
				return () =>
				{
					TSource s;
					if (!weak.TryGetTarget(out s) || (s is UnityEngine.Object u && u == null)) { o.OnCompleted(); return; }
					var value = selector(s);
					if (!first && comparer.Equals(last, value)) return;
					first = false;
					last = value;
					o.OnNext(value);
				};
			}, true);
		}

		static IObservable<T> EveryFrame<T>(Func<IObserver<T>, Action> start, bool atOnce)
		{
			return Rx.Create<T>(o =>
			{
				var tick = start(o);
				Action handler = null, stop = null;
				handler = () =>
				{
					try { tick(); }
					catch { stop(); throw; }
				};
				stop = () => { Host.FrameUpdate -= handler; Host.Resetting -= stop; };
				if (atOnce) tick();
				Host.FrameUpdate += handler;
				Host.Resetting += stop;
				return stop;
			});
		}

		sealed class Subscriber<T> : IObserver<T>
		{
			readonly Action<T> onNext;
			readonly Action<Exception> onError;
			readonly Action onCompleted;
			bool stopped;

			public Subscriber(Action<T> onNext, Action<Exception> onError, Action onCompleted)
			{
				this.onNext = onNext;
				this.onError = onError;
				this.onCompleted = onCompleted;
			}

			public void OnNext(T value) { if (!stopped) onNext(value); }
			public void OnError(Exception error) { if (stopped) return; stopped = true; onError(error); }
			public void OnCompleted() { if (stopped) return; stopped = true; onCompleted(); }
		}
	}
}
