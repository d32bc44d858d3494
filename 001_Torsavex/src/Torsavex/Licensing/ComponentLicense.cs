/*
 * Wraps an ILicense in a System.ComponentModel.License so it can go to component licensing code
 * while still exposing the ILicense members. Every property accessor and both Dispose methods
 * forward to VirtualMachine.Execute with a fixed numeric id, this instance, and either null or a
 * one-element array holding the setter value or flag. Results come back as object and are cast to
 * the declared type, so the executed routine must return a matching type, or null for nullable and
 * reference members.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;

    internal sealed class ComponentLicense : License, ILicense
    {
        /// <summary>
        /// The wrapped license from the constructor, never null after construction because the
        /// constructor rejects null.
        /// </summary>
        private ILicense license;
        
        /// <summary>
        /// Checks before storing, so later forwarded calls can assume a wrapped license exists. The
        /// exception's parameter name comes from the string pool.
        /// </summary>
        public ComponentLicense(ILicense license)
        {
            if (license == null)
            {
                throw new ArgumentNullException(StringPool.Get(44997));
            }
            this.license = license;
        }
        
        /// <summary>
        /// On finalization, passes the private Dispose overload a flag computed by comparing a
        /// pooled constant with zero.
        /// </summary>
        ~ComponentLicense()
        {
            Dispose(ConstantPool.Get(1) != 0);
        }
        
        /// <summary>
        /// Assemblies, Components, Features, Fields and Restrictions have only getters; the
        /// collection instance is whatever the executed routine returns.
        /// </summary>
        public ICollection<string> Assemblies { 
            get
            {
                // Passes the current accessor resolved against this object's runtime type, so the
                // executed routine receives a MethodBase for the member as seen on the actual
                // type.
                return (ICollection<string>)VirtualMachine.Execute(5400652, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
        }
        
        public ICollection<string> Components { 
            get
            {
                return (ICollection<string>)VirtualMachine.Execute(5402406, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
        }
        
        /// <summary>
        /// The boxed result unboxes to DateTime?, so a null return means no date.
        /// </summary>
        public DateTime? ExpireDate { 
            get
            {
                return (DateTime?)VirtualMachine.Execute(5402143, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
            set
            {
                // Setters box the value into a single-element array, and a null DateTime? travels
                // as a null element.
                var args = new object[] {value};
                VirtualMachine.Execute(5402102, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
            }
        }
        
        public DateTime? SupportExpireDate { 
            get
            {
                return (DateTime?)VirtualMachine.Execute(5401839, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5395395, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
            }
        }
        
        public ICollection<Feature> Features { 
            get
            {
                return (ICollection<Feature>)VirtualMachine.Execute(5395131, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
        }
        
        public ICollection<Field> Fields { 
            get
            {
                return (ICollection<Field>)VirtualMachine.Execute(5401467, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
        }
        
        /// <summary>
        /// Unlike the date, count and collection members, Id passes null instead of a MethodBase as
        /// the second argument. Licensee, LicenseKey, Product and Type do the same.
        /// </summary>
        public string Id { 
            get
            {
                return (string)VirtualMachine.Execute(5406267, null, this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5344635, null, this, args);
            }
        }
        
        public DateTime? IssueDate { 
            get
            {
                return (DateTime?)VirtualMachine.Execute(5343145, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5342841, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
            }
        }
        
        public Licensee Licensee { 
            get
            {
                return (Licensee)VirtualMachine.Execute(5342556, null, this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5342280, null, this, args);
            }
        }
        
        /// <summary>
        /// Overrides License.LicenseKey, which together with Dispose are the abstract members of
        /// the base License class.
        /// </summary>
        public override string LicenseKey { 
            get
            {
                return (string)VirtualMachine.Execute(5344047, null, this, null);
            }
        }
        
        public Product Product { 
            get
            {
                return (Product)VirtualMachine.Execute(5343768, null, this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5343728, null, this, args);
            }
        }
        
        public ICollection<Restriction> Restrictions { 
            get
            {
                return (ICollection<Restriction>)VirtualMachine.Execute(5343467, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
        }
        
        public string Type { 
            get
            {
                return (string)VirtualMachine.Execute(5345226, null, this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5344942, null, this, args);
            }
        }
        
        /// <summary>
        /// The boxed result must be an int or null for this cast to succeed.
        /// </summary>
        public int? Sites { 
            get
            {
                return (int?)VirtualMachine.Execute(5342855, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
            }
            set
            {
                var args = new object[] {value};
                VirtualMachine.Execute(5344653, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
            }
        }
        
        /// <summary>
        /// Overrides License.Dispose and forwards with no arguments, separately from the
        /// finalizer's Dispose(bool) path.
        /// </summary>
        public override void Dispose()
        {
            VirtualMachine.Execute(5403534, null, this, null);
        }
        
        /// <summary>
        /// Receives the finalizer's flag boxed in the argument array.
        /// </summary>
        private void Dispose(bool disposing)
        {
            var args = new object[] {disposing};
            VirtualMachine.Execute(5403316, null, this, args);
        }
    }
}
