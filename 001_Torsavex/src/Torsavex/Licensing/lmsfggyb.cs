/*
 * Wraps another ILicense while deriving from License, and routes every property accessor and both
 * Dispose methods through lmsfghnk.obehuwzq. Each call passes a numeric id and this instance;
 * setters and Dispose(bool) also pass a one-element array holding the value, and getters cast the
 * returned object to the property type. Id, Licensee, LicenseKey, Product, Type and both Dispose
 * methods pass null instead of a MethodBase, while the other accessors pass the running accessor's
 * MethodBase, resolved against the runtime type. The wrapped license is supplied once, at
 * construction.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class lmsfggyb : License, ILicense
    {
        /// <summary>
        /// Assigned only by the constructor, which rejects null.
        /// </summary>
        private ILicense license;

        #region Constructors

        public lmsfggyb(ILicense license)
        {
            if (license == null)
            {
                throw new ArgumentNullException("license");
            }
            this.license = license;
        }

        /// <summary>
        /// The disposing flag is the result of comparing lmsfghna.obehuwyw(0) with zero, so its
        /// value depends on that call rather than being fixed here.
        /// </summary>
        ~lmsfggyb()
        {
            Dispose(lmsfghna.obehuwyw(0) != 0);
        }

        #endregion

        #region Properties

        public ICollection<String> Assemblies
        {
            get
            {
                // GetMethodFromHandle, given the type handle from GetType(), resolves this
                // getter's MethodBase against the runtime type. That MethodBase and this, with no
                // arguments, go to obehuwzq, and a returned object of another type throws
                // InvalidCastException on the cast.
                return (ICollection<String>)lmsfghnk.obehuwzq(4041628,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public ICollection<String> Components
        {
            get
            {
                return (ICollection<String>)lmsfghnk.obehuwzq(4040886,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public DateTime? ExpireDate
        {
            get
            {
                // A null result becomes a DateTime? without a value, while a boxed value of any
                // type other than DateTime throws InvalidCastException.
                return (DateTime?)lmsfghnk.obehuwzq(4041128,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
            set
            {
                // The new value, possibly null, is the only element of the argument array.
                lmsfghnk.obehuwzq(4042307,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { value });
            }
        }

        public DateTime? SupportExpireDate
        {
            get
            {
                return (DateTime?)lmsfghnk.obehuwzq(4042618,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
            set
            {
                lmsfghnk.obehuwzq(4041747,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { value });
            }
        }

        public ICollection<Feature> Features
        {
            get
            {
                return (ICollection<Feature>)lmsfghnk.obehuwzq(4041994,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public ICollection<Field> Fields
        {
            get
            {
                return (ICollection<Field>)lmsfghnk.obehuwzq(4039925,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string Id
        {
            // Unlike the collection and date accessors, Id passes null where those pass a
            // MethodBase.
            get { return (string)lmsfghnk.obehuwzq(4084264, null, this, null); }
            set { lmsfghnk.obehuwzq(4045293, null, this, new object[] { value }); }
        }

        public DateTime? IssueDate
        {
            get
            {
                return (DateTime?)lmsfghnk.obehuwzq(4031309,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
            set
            {
                lmsfghnk.obehuwzq(4030733,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { value });
            }
        }

        public Licensee Licensee
        {
            get { return (Licensee)lmsfghnk.obehuwzq(4032038, null, this, null); }
            set { lmsfghnk.obehuwzq(4032222, null, this, new object[] { value }); }
        }

        /// <summary>
        /// Read-only override of License.LicenseKey; it has no setter, unlike Id and Type.
        /// </summary>
        public override string LicenseKey
        {
            get { return (string)lmsfghnk.obehuwzq(4032505, null, this, null); }
        }

        public Product Product
        {
            get { return (Product)lmsfghnk.obehuwzq(4031639, null, this, null); }
            set { lmsfghnk.obehuwzq(4031880, null, this, new object[] { value }); }
        }

        public ICollection<Restriction> Restrictions
        {
            get
            {
                return (ICollection<Restriction>)lmsfghnk.obehuwzq(4033189,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string Type
        {
            get { return (string)lmsfghnk.obehuwzq(4033347, null, this, null); }
            set { lmsfghnk.obehuwzq(4032633, null, this, new object[] { value }); }
        }

        public Int32? Sites
        {
            get
            {
                // Same nullable unboxing as the date properties: null yields an empty Int32?, and
                // a boxed non-Int32 value throws.
                return (Int32?)lmsfghnk.obehuwzq(4032789,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
            set
            {
                lmsfghnk.obehuwzq(4034096,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { value });
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Overrides License.Dispose and passes only this instance; the line shown does not call
        /// Dispose(bool) itself.
        /// </summary>
        public override void Dispose()
        {
            lmsfghnk.obehuwzq(4034304, null, this, null);
        }

        /// <summary>
        /// Reached from the finalizer; the flag is boxed into a one-element argument array.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lmsfghnk.obehuwzq(4033605, null, this, new object[] { disposing });
        }

        #endregion
    }
}
