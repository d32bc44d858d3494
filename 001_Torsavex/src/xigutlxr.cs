/*
 * A lazily filtered sequence that yields only those licenses in a source collection that pass a
 * filter taken from a type. The constructor is private, so instances can be created only inside
 * this class. The generic enumerator walks the source again on each enumeration and tests each
 * item with rnixgkto, so later changes to the source appear in later passes.
 */
using Torsavex.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

internal sealed class xigutlxr :
    IEnumerable<ILicense>
{
    private IEnumerable source;
    private xigutlws filter;

    public static IEnumerable<ILicense> rnixgktn(IEnumerable<ILicense> licenses, Type type)
    {
        object[] args = new object[] { licenses, type };
        return (IEnumerable<ILicense>)xigutmjg.qxuvogwr(5406093, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(xigutlxr).TypeHandle), null, args);
    }

    /// <summary>
    /// A null licenses argument throws ArgumentNullException before any field is set. A null type
    /// fails later, with NullReferenceException, when AssemblyQualifiedName is read.
    /// </summary>
    private xigutlxr(IEnumerable licenses, Type type)
    {
        if ((licenses == null))
        {
            throw new ArgumentNullException(xigutmiv.qxuvogvt(18997));
        }
        this.source = licenses;
        // The filter comes from xigutlwt.jfgokygt, keyed by the type's assembly-qualified name,
        // and is stored once. It is not looked up again during enumeration.
        this.filter = xigutlwt.jfgokygt(type.AssemblyQualifiedName).gwpjsacg;
    }

    public IEnumerator<ILicense> GetEnumerator()
    {
        // foreach casts each source element to ILicense. An element of another type throws
        // InvalidCastException partway through, while a null element is passed to rnixgkto as
        // null.
        foreach (ILicense license in this.source)
        {
            if (this.rnixgkto(license))
            {
                yield return license;
            }
        }
    }

    /// <summary>
    /// The non-generic enumerator does not reuse the generic iterator above. It calls qxuvogwr with
    /// its own MethodBase and this instance.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return (IEnumerator)xigutmjg.qxuvogwr(5405873, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
    }

    private bool rnixgkto(ILicense license)
    {
        object[] args = new object[] { license };
        return (bool)xigutmjg.qxuvogwr(5390465, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
    }
}
