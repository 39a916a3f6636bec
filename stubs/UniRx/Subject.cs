// Stand-in for UniRx's Subject<T>, CompositeDisposable and Unit.
extern alias rx;
using System;

namespace UniRx
{
	public sealed class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
	{
		readonly rx::System.Reactive.Subjects.Subject<T> inner = new rx::System.Reactive.Subjects.Subject<T>();

		public void OnNext(T value) { inner.OnNext(value); }
		public void OnError(Exception error) { inner.OnError(error); }
		public void OnCompleted() { inner.OnCompleted(); }
		public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
		public void Dispose() { inner.Dispose(); }
	}

	public sealed class CompositeDisposable : IDisposable
	{
		readonly rx::System.Reactive.Disposables.CompositeDisposable inner = new rx::System.Reactive.Disposables.CompositeDisposable();

		public bool IsDisposed { get { return inner.IsDisposed; } }
		public void Add(IDisposable item) { inner.Add(item); }
		public void Dispose() { inner.Dispose(); }
	}

	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}
}
