/*
 * Wraps an ILicense in a License subclass that also implements ILicense, exposing dates, identity,
 * product, licensee, type, site count and collections. Each accessor packs any value into an
 * object array and calls tpiafpag.dxjhsevk with its own selector and this instance. The
 * collection, nullable-date and Sites accessors also pass their own MethodBase; the others pass
 * null. Disposal goes through the public Dispose or, from the finalizer, the private
 * Dispose(bool).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class LicenseProxy : License, ILicense
{
    /// <summary>
    /// Assigned only in the constructor, so it is never null once construction succeeds.
    /// </summary>
    private ILicense innerLicense;

    public LicenseProxy(ILicense license)
    {
        // Rejects null up front so no proxy exists without an inner license; the parameter name
        // comes from a string lookup.
        if (license == null)
        {
            throw new ArgumentNullException(tpiafozv.dxjhseum(19642));
        }
        this.innerLicense = license;
    }

    ~LicenseProxy()
    {
        // The finalizer routes through the private overload with a flag computed by a comparison
        // at run time.
        this.Dispose(tpiafozw.dxjhseuq(1) != 0);
    }

    /// <summary>
    /// GetMethodFromHandle with the runtime type's handle resolves this accessor's MethodBase for
    /// that type; the result goes to tpiafpag.dxjhsevk with this instance.
    /// </summary>
    public ICollection<string> Assemblies => (ICollection<string>)tpiafpag.dxjhsevk(6504867, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);

    public ICollection<string> Components => (ICollection<string>)tpiafpag.dxjhsevk(6507203, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);

    public DateTime? ExpireDate
    {
        get
        {
            // Unboxing to DateTime? accepts null or a boxed DateTime; any other type throws
            // InvalidCastException.
            return (DateTime?)tpiafpag.dxjhsevk(6504634, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
        }
        set
        {
            // A null DateTime? boxes to null, so clearing a date sends a null array element.
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6509397, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
        }
    }

    public DateTime? SupportExpireDate
    {
        get
        {
            return (DateTime?)tpiafpag.dxjhsevk(6513597, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6512115, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
        }
    }

    public ICollection<Feature> Features => (ICollection<Feature>)tpiafpag.dxjhsevk(6511820, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);

    public ICollection<Field> Fields => (ICollection<Field>)tpiafpag.dxjhsevk(6511650, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);

    public string Id
    {
        get
        {
            // Id, Licensee, LicenseKey, Product and Type pass null where the nullable and
            // collection members pass a MethodBase.
            return (string)tpiafpag.dxjhsevk(6512389, null, this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6512229, null, this, args);
        }
    }

    public DateTime? IssueDate
    {
        get
        {
            return (DateTime?)tpiafpag.dxjhsevk(6510971, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6510679, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
        }
    }

    public Licensee Licensee
    {
        get
        {
            return (Licensee)tpiafpag.dxjhsevk(6511539, null, this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6511242, null, this, args);
        }
    }

    /// <summary>
    /// Overrides License.LicenseKey and has no setter, so the key can only be read through the
    /// proxy.
    /// </summary>
    public override string LicenseKey
    {
        get
        {
            return (string)tpiafpag.dxjhsevk(6510052, null, this, null);
        }
    }

    public Product Product
    {
        get
        {
            return (Product)tpiafpag.dxjhsevk(6509821, null, this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6510554, null, this, args);
        }
    }

    public ICollection<Restriction> Restrictions => (ICollection<Restriction>)tpiafpag.dxjhsevk(6510388, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);

    public string Type
    {
        get
        {
            return (string)tpiafpag.dxjhsevk(6510091, null, this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6508904, null, this, args);
        }
    }

    public int? Sites
    {
        get
        {
            // A null result unboxes to a null int?; a boxed value of another type throws
            // InvalidCastException.
            return (int?)tpiafpag.dxjhsevk(6508670, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
        }
        set
        {
            object[] args = new object[]
            {
                value
            };
            tpiafpag.dxjhsevk(6513302, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
        }
    }

    /// <summary>
    /// Overrides License.Dispose and passes neither arguments nor a MethodBase.
    /// </summary>
    public override void Dispose()
    {
        tpiafpag.dxjhsevk(6505382, null, this, null);
    }

    /// <summary>
    /// Reached from the finalizer; the flag is boxed into the argument array.
    /// </summary>
    private void Dispose(bool disposing)
    {
        object[] args = new object[]
        {
            disposing
        };
        tpiafpag.dxjhsevk(6503620, null, this, args);
    }

}
