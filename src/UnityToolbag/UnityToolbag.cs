/*
 * Declares the future and game-save contracts. A future exposes a state, a value and an error, and
 * it registers callbacks that receive the future itself.
 */
using System;
using System.IO;

namespace UnityToolbag {
	public delegate void FutureCallback<T> (IFuture<T> future );
	public enum FutureState{
		Pending,
		Processing,
		Success,
		Error
	}
	/// <summary>
	/// Each registration returns the same future type, so calls can be chained.
	/// </summary>
	public interface IFuture<T> {
		FutureState state {get;}
		T value {get;}
		Exception error {get;}
		IFuture<T> OnSuccess(FutureCallback<T> callback);
		IFuture<T> OnError(FutureCallback<T> callback);
		IFuture<T> OnComplete(FutureCallback<T> callback);
	}
	public interface IGameSave {
		void Reset();
		void Save(Stream stream);
		void Load(Stream stream);
	}
}
