/*
 * Wraps an ILicense as a System.ComponentModel.License that also implements ILicense. The
 * constructor stores the non-null license, and then every property accessor and both Dispose
 * methods call cwycbbcq.gaeqycgm with this instance, a numeric selector and any value in an object
 * array. The collection, date and Sites accessors also pass the MethodBase of the running
 * accessor, while Id, Licensee, LicenseKey, Product and Type pass null there.
 */
using System;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides access to a wrapped license
    /// </summary>
    internal sealed class LicenseWrapper : System.ComponentModel.License, ILicense
    {
        #region Members
        /// <summary>
        /// The license
        /// </summary>
        private ILicense license;
        #endregion

        #region Instance Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseWrapper"/> class
        /// </summary>
        public LicenseWrapper(ILicense license)
        {
            // The ArgumentNullException takes its parameter name from cwycbbcf.gaeqycfo, so a null
            // argument fails here, at construction.
            if (null == license)
                throw new ArgumentNullException(cwycbbcf.gaeqycfo(28925));

            this.license = license;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the class instance
        /// </summary>
        ~LicenseWrapper()
        {
            // Passes false because a finalizer runs on the finalizer thread, where other managed
            // objects may already have been finalized, so only unmanaged resources are handled.
            this.Dispose(false);
        }
        #endregion

        public System.Collections.Generic.ICollection<string> Assemblies
        {
            // Resolving GetCurrentMethod().MethodHandle against this.GetType().TypeHandle gives
            // the MethodBase of this getter for the object's runtime type, and that is passed as
            // the second argument.
            get { return (System.Collections.Generic.ICollection<string>)cwycbbcq.gaeqycgm(8033765, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
        }

        public System.Collections.Generic.ICollection<string> Components
        {
            get { return (System.Collections.Generic.ICollection<string>)cwycbbcq.gaeqycgm(8034015, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
        }

        public DateTime? ExpireDate
        {
            // The cast unboxes the returned object: a null reference gives a DateTime? with no
            // value, and a boxed DateTime gives that date.
            get { return (DateTime?)cwycbbcq.gaeqycgm(8034098, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
            // value is boxed into the array, so a DateTime? with no value becomes a null element,
            // not a boxed empty struct.
            set { cwycbbcq.gaeqycgm(8034348, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { value }); }
        }

        public DateTime? SupportExpireDate
        {
            get { return (DateTime?)cwycbbcq.gaeqycgm(8034567, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
            set { cwycbbcq.gaeqycgm(8034914, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { value }); }
        }

        public System.Collections.Generic.ICollection<Feature> Features
        {
            // The returned object is cast to ICollection<Feature>, so a result of another type
            // throws InvalidCastException.
            get { return (System.Collections.Generic.ICollection<Feature>)cwycbbcq.gaeqycgm(8035163, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
        }

        public System.Collections.Generic.ICollection<Field> Fields
        {
            get { return (System.Collections.Generic.ICollection<Field>)cwycbbcq.gaeqycgm(8032917, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
        }

        public string Id
        {
            // Unlike the date and collection accessors, Id passes null where they pass a
            // MethodBase.
            get { return (string)cwycbbcq.gaeqycgm(8038380, null, this, null); }
            set { cwycbbcq.gaeqycgm(8042657, null, this, new object[] { value }); }
        }

        public DateTime? IssueDate
        {
            get { return (DateTime?)cwycbbcq.gaeqycgm(7949942, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
            set { cwycbbcq.gaeqycgm(8040520, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { value }); }
        }

        public Licensee Licensee
        {
            get { return (Licensee)cwycbbcq.gaeqycgm(8040613, null, this, null); }
            set { cwycbbcq.gaeqycgm(8040838, null, this, new object[] { value }); }
        }

        /// <summary>
        /// Overrides the abstract LicenseKey of System.ComponentModel.License, so code that holds
        /// the base type reaches this getter.
        /// </summary>
        public override string LicenseKey
        {
            get { return (string)cwycbbcq.gaeqycgm(8041184, null, this, null); }
        }

        public Product Product
        {
            get { return (Product)cwycbbcq.gaeqycgm(8041433, null, this, null); }
            set { cwycbbcq.gaeqycgm(8041529, null, this, new object[] { value }); }
        }

        public System.Collections.Generic.ICollection<Restriction> Restrictions
        {
            get { return (System.Collections.Generic.ICollection<Restriction>)cwycbbcq.gaeqycgm(8041749, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
        }

        public string Type
        {
            get { return (string)cwycbbcq.gaeqycgm(8042106, null, this, null); }
            set { cwycbbcq.gaeqycgm(8042327, null, this, new object[] { value }); }
        }

        public int? Sites
        {
            // The same unboxing rule as for the dates applies: null gives an int? with no value.
            get { return (int?)cwycbbcq.gaeqycgm(7950189, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null); }
            set { cwycbbcq.gaeqycgm(8042574, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { value }); }
        }

        #region ILicense
        /// <summary>
        /// Releases all resources used by the license
        /// </summary>
        public override void Dispose()
        {
            // Overrides the abstract Dispose of System.ComponentModel.License and calls the
            // dispatcher directly instead of Dispose(true).
            cwycbbcq.gaeqycgm(8042931, null, this, null);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Releases the unmanaged resources used by the license and 
        /// optionally releases the managed resources
        /// </summary>
        /// <param name="disposing">True to release both managed
        /// and unmanaged resources, false to release only unmanaged resources</param>
        private void Dispose(bool disposing)
        {
            // disposing is boxed into the argument array; the finalizer supplies false.
            cwycbbcq.gaeqycgm(8043384, null, this, new object[] { disposing });
        }
        #endregion
    }
}
