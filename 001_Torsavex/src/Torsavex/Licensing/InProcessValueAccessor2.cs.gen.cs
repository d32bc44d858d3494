/*
 * Gives typed access to a struct value of type T kept in memory that processes share under a given
 * name. The constructor only checks and stores the name and opens nothing, so connecting happens
 * later through TryConnect. Each other member forwards to kqbemosj.uivysoxr with a numeric
 * identifier, the method resolved for this closed generic type, the instance and any arguments.
 */
#pragma warning disable 1591, 0219

using System;

namespace Torsavex.Licensing {
/// <summary>
/// Обеспечивает доступ к указанному типу значения в память, разделяемую между процессами.
/// </summary>
internal sealed class SharedValue<T> : IDisposable where T : struct
{
    /// <summary>Возвращает имя пространства памяти.</summary>
    private readonly string name;

    private kqbemoed connection;

    /// <summary>Возвращает доступ к значению в памяти.</summary>
    private SharedMemoryAccessor accessor;

    private kqbemodx reader;

    /// <summary>Подготавливает новый экземпляр класса.</summary>
    public SharedValue(string name) {
        // A null name is rejected before any field is set.
        if( (object)name == null ) throw new ArgumentNullException(kqbemory.uivysowt(7728));
        this.name = name;
    }

    public void Dispose() {
        // Passing this type's handle to GetMethodFromHandle yields the method as instantiated for
        // the actual T, not the open generic definition.
        kqbemosj.uivysoxr(3528516, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }

    public bool TryConnect() {
        return (bool)kqbemosj.uivysoxr(3418403, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }

    public void Update() {
        kqbemosj.uivysoxr(3418268, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
    }

    public void Update(Func<T, T> update) {
        object[] args = new object[] { update };
        kqbemosj.uivysoxr(3419128, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, args);
    }

    public T Value {
        // The result is unboxed to the non-nullable struct T, so a null return fails here.
        get { return (T)kqbemosj.uivysoxr(3418663, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }
    }
}
}

#pragma warning restore 1591, 0219
