/*
 * Shared value of struct type T, identified by a name. The constructor only checks and stores the
 * name. Dispose, TryOpen, Reset, Update and Value each pass this instance to tpiafpag.dxjhsevk,
 * together with the current method resolved for the closed type. lockObject, view and codec are
 * not assigned in the constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Runtime.CompilerServices;
using Torsavex.Licensing;

internal sealed class SharedMemoryState<T> : IDisposable where T : struct
{
	private readonly string name;

	private SharedMemoryLock lockObject;

	private SharedMemoryView view;

	private SharedMemoryCodec codec;

	public SharedMemoryState(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(tpiafozv.dxjhseum(23735));
		}
		this.name = name;
	}

	public void Dispose()
	{
		// Resolving the handle with GetType().TypeHandle yields the method as a member of
		// SharedMemoryState<T> for this T, rather than of the open generic definition.
		tpiafpag.dxjhsevk(6679884, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, (object[])null);
	}

	public bool TryOpen()
	{
		return (bool)tpiafpag.dxjhsevk(6680500, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, (object[])null);
	}

	public void Reset()
	{
		tpiafpag.dxjhsevk(6680375, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, (object[])null);
	}

	/// <summary>
	/// The update delegate maps an old T to a new T; it travels as the single entry of the argument
	/// array.
	/// </summary>
	public void Update(Func<T, T> update)
	{
		object[] inputs = new object[1] { update };
		tpiafpag.dxjhsevk(6678939, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, inputs);
	}

	/// <summary>
	/// The boxed result is unboxed to T, so a null or differently typed result throws.
	/// </summary>
	public T Value => (T)tpiafpag.dxjhsevk(6678694, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, (object[])null);
}
