/*
 * Adapts an ILicense into a System.ComponentModel.License that also implements ILicense. The
 * constructor refuses null and stores the license. The finalizer and Dispose route cleanup through
 * the same dispatcher as every other member. Every property accessor forwards to xigutmjg.qxuvogwr
 * with its own integer and this instance. The collection, date and Sites accessors also pass the
 * MethodBase of the running accessor, while Id, Licensee, LicenseKey, Product and Type pass null.
 * Results are cast straight to the declared type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class LicenseWrapper : License,
        ILicense
    {
        private ILicense innerLicense;
        public LicenseWrapper(ILicense license)
        {
            // innerLicense is assigned only here, so it is not null once construction succeeds.
            // The exception's parameter name comes from a stored string.
            if (license == null)
            {
                throw new ArgumentNullException(xigutmiv.qxuvogvt(32638));
            }

            innerLicense = license;
        }
        /// <summary>
        /// Runs when the garbage collector finalizes the object. It passes ReleaseResources the
        /// result of comparing xigutmiw.qxuvogvx(1) with zero, not a literal flag.
        /// </summary>
        ~LicenseWrapper()
        {
            ReleaseResources(xigutmiw.qxuvogvx(1) != 0);
        }
        /// <summary>
        /// Overrides License.Dispose, and all of the work happens in the forwarded call, which gets
        /// no arguments beyond this instance.
        /// </summary>
        public override void Dispose()
        {
            xigutmjg.qxuvogwr(5515937, null, this, null);
        }
        /// <summary>
        /// Cleanup path used by the finalizer. The disposing flag is boxed into the argument array
        /// passed onward.
        /// </summary>
        private void ReleaseResources(bool disposing)
        {
            object[] arguments = new object[] { disposing };
            xigutmjg.qxuvogwr(5515746, null, this, arguments);
        }
        public ICollection<string> Assemblies
        {
            get
            {
                // MethodBase.GetCurrentMethod yields this getter, and GetMethodFromHandle resolves
                // its handle against the runtime type of this object. The call therefore receives
                // the accessor as bound to that type.
                return (ICollection<string>)
                    xigutmjg.qxuvogwr(5506938,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        public ICollection<string> Components
        {
            get
            {
                return (ICollection<string>)
                    xigutmjg.qxuvogwr(5506584,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        /// <summary>
        /// A null result from the call casts to a DateTime? with no value, and a boxed DateTime
        /// becomes a value.
        /// </summary>
        public DateTime? ExpireDate
        {
            get
            {
                return (DateTime?)
                    xigutmjg.qxuvogwr(5506354,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
            set
            {
                // A DateTime? with no value boxes to null, so the forwarded call sees null for a
                // cleared date.
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5506252,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, arguments);
            }
        }
        /// <summary>
        /// Follows the same get and set pattern as ExpireDate, with its own pair of integers.
        /// </summary>
        public DateTime? SupportExpireDate
        {
            get
            {
                return (DateTime?)
                    xigutmjg.qxuvogwr(5508071,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5507712,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, arguments);
            }
        }
        public ICollection<Feature> Features
        {
            get
            {
                return (ICollection<Feature>)
                    xigutmjg.qxuvogwr(5507483,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        public ICollection<Field> Fields
        {
            get
            {
                return (ICollection<Field>)
                    xigutmjg.qxuvogwr(5505628,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        /// <summary>
        /// Unlike the collection and date members, both Id accessors pass null instead of a
        /// MethodBase.
        /// </summary>
        public string Id
        {
            get
            {
                return (string)xigutmjg.qxuvogwr(5518598, null, this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5516214, null, this, arguments);
            }
        }

        public DateTime? IssueDate
        {
            get
            {
                return (DateTime?)
                    xigutmjg.qxuvogwr(5758701,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5758114,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, arguments);
            }
        }
        public Licensee Licensee
        {
            get
            {
                return (Licensee)xigutmjg.qxuvogwr(5514174, null, this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5514071, null, this, arguments);
            }
        }
        /// <summary>
        /// Overrides the abstract License.LicenseKey and has no setter, so the key can only be read
        /// through this wrapper.
        /// </summary>
        public override string LicenseKey
        {
            get
            {
                return (string)xigutmjg.qxuvogwr(5513845, null, this, null);
            }
        }
        public Product Product
        {
            get
            {
                return (Product)xigutmjg.qxuvogwr(5513488, null, this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5513259, null, this, arguments);
            }
        }
        /// <summary>
        /// Read-only, like Assemblies, Components, Features and Fields. Callers get whatever
        /// collection the call returns, and this getter makes no copy of its own.
        /// </summary>
        public ICollection<Restriction> Restrictions
        {
            get
            {
                return (ICollection<Restriction>)
                    xigutmjg.qxuvogwr(5515206,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        public string Type
        {
            get
            {
                return (string)xigutmjg.qxuvogwr(5514982, null, this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5514626, null, this, arguments);
            }
        }
        /// <summary>
        /// A count with no value reaches the setter's array as null, and a null result from the
        /// getter becomes an int? with no value.
        /// </summary>
        public int? Sites
        {
            get
            {
                return (int?)
                    xigutmjg.qxuvogwr(5758340,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
            set
            {
                object[] arguments = new object[] { value };
                xigutmjg.qxuvogwr(5514396,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, arguments);
            }
        }
    }
}
