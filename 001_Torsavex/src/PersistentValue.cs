/*
 * A named value of struct type L that persists. Load, Save, Update, Dispose and the Value getter
 * all dispatch through iovmordu.rlynaavs with a numeric selector, the current method and this
 * instance. The state, storage and guard fields are not referenced directly in this class.
 */
using System;

internal sealed class PersistentValue<L> : IDisposable
	where L : struct
{
	private readonly string name;

	private iovmoqpj state;

	private iovmoqtp storage;

	private iovmoqpd guard;

	/// <summary>
	/// Construction only checks that the name is not null and stores it.
	/// </summary>
	public PersistentValue(string name)
	{
		if (name == null)
			throw new ArgumentNullException(iovmordj.rlynaauu(46149));

		this.name = name;
	}

	public void Dispose()
	{
		// Passing the type handle resolves the current method on the closed generic type, so the
		// dispatch sees the actual L.
		iovmordu.rlynaavs(5157879, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
	}

	public bool Load()
	{
		return (bool) iovmordu.rlynaavs(5158387
			, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
	}

	public void Save()
	{
		iovmordu.rlynaavs(5158286
			, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
	}
	public void Update(Func<L, L> update)
	{
		// The update function maps the old L to a new one and is passed as the only argument.
		iovmordu.rlynaavs(5158702, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { update });
	}

	public L Value
	{
		get
		{
			return (L) iovmordu.rlynaavs(5145033, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
		}
	}
}
