// Stand-in for UniRx's Subject<T>, CompositeDisposable and Unit.
extern alias rx;
using System;

namespace UniRx
{
	/// <summary>
	/// Unlike UniRx's Subject, this one has no OnError.
	/// </summary>
	public sealed class Subject<T> : IObservable<T>
	{
		readonly rx::System.Reactive.Subjects.Subject<T> inner = new rx::System.Reactive.Subjects.Subject<T>();

		public void OnNext(T value) { inner.OnNext(value); }
		public void OnCompleted() { inner.OnCompleted(); }
		public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
	}

	public sealed class CompositeDisposable : IDisposable
	{
		readonly rx::System.Reactive.Disposables.CompositeDisposable inner = new rx::System.Reactive.Disposables.CompositeDisposable();

		public void Add(IDisposable item) { inner.Add(item); }
		public void Dispose() { inner.Dispose(); }
	}

	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}
}
