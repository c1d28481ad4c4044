/*
 * Wraps a delegate, an enumerator or a method found by reflection as a BatchItem whose Do runs it
 * once, stores its typed result and, when that result is an IEnumerator, returns it to the base
 * class. Result and the Wait overloads read the stored value after the base waiting logic.
 */
using System;
using System.Collections;
using System.Reflection;

public class Envelope<T> : BatchItem {
	public Envelope(System.Func<BatchItem, T> function) {
		this.function = function;
	}
	public Envelope(System.Func<T> factory) {
		this.function = (item) => factory();
	}
	public Envelope(Action action) {
		// Action-based forms always store default(T), so Result is null or zero for them.
		function = (item) => { action(); return default(T); };
	}
	public Envelope(Action<BatchItem> callback) {
		function = (item) => { callback(item); return default(T); };
	}
	public Envelope(IEnumerator enumerator) {
		// The cast happens when Do runs, so an enumerator not assignable to T throws
		// InvalidCastException there.
		function = (item) => (T)enumerator;
	}
	public Envelope(object target, string methodName, params object[] arguments) {
		// The method is looked up by name alone, so an overloaded name makes GetMethod throw
		// AmbiguousMatchException.
		MethodInfo method = target.GetType().GetMethod(methodName,
			BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method == null) throw new ArgumentException("Fitting method with the given name was not found.", "methodName");
		function = (item) => (T)method.Invoke(target, arguments);
	}
	public Envelope(Type type, string methodName, params object[] arguments) {
		MethodInfo method = type.GetMethod(methodName,
			BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		if (method == null) throw new ArgumentException("Fitting method with the given name was not found.", "methodName");
		function = (item) => (T)method.Invoke(null, arguments);
	}

	private System.Func<BatchItem, T> function;
	private T result;

	protected override System.Collections.IEnumerator Do() {
		// The function receives this envelope, so the callback forms are passed the running item
		// itself.
		result = function(this);
		return result as System.Collections.IEnumerator;
	}

	public Envelope<T> Run() {
		base.Run();
		return this;
	}

	public Envelope<T> Run(Dispatcher dispatcher) {
		base.Run(dispatcher);
		return this;
	}

	public override object Value { get { return Result; } }
	/// <summary>
	/// Calls Wait first when MGBMIDHACNP is false, so reading Result may block until Do has run.
	/// </summary>
	public T Result { get { if (!MGBMIDHACNP) Wait(); return result; } }

	public override TResult WaitForSeconds<TResult>(float seconds) {
		NNLAKBKNOLO--;
		return WaitForSeconds<TResult>(seconds, default(TResult));
	}
	public override TResult WaitForSeconds<TResult>(float seconds, TResult defaultReturnValue) {
		if (!GNFJIFPNKFF) WaitForSeconds(seconds);
		// When ILOOAPJFMHC is false, the caller's default is returned instead of the stored
		// result.
		return ILOOAPJFMHC ? (TResult)(object)result : defaultReturnValue;
	}
	public override TResult Wait<TResult>() {
		NNLAKBKNOLO--;
		return (TResult)(object)Result;
	}
}
