/*
 * Pairs a sequence of licenses with a builder entry found by a type's assembly-qualified name and
 * enumerates them. Process, ShouldProcess and the enumerator's MoveNext, Dispose and OnFinally
 * pass their arguments to VirtualMethodDispatcher. The dispatcher produces their results. Each
 * GetEnumerator call builds a new Enumerator linked back through owner, so enumerations keep
 * separate positions.
 */
using System;
using System.Reflection;
namespace Torsavex.Licensing
{
	internal sealed class LicenseProcessor : System.Collections.Generic.IEnumerable<ILicense>, System.Collections.IEnumerable
	{
		public static System.Collections.Generic.IEnumerable<ILicense> Process(System.Collections.Generic.IEnumerable<ILicense> licenses, System.Type type)
		{
			object[] args = new object[]
			{
				licenses,
				type
			};
			// Process is static, so the dispatcher gets a null instance along with this method's
			// MethodBase resolved against LicenseProcessor.
			return (System.Collections.Generic.IEnumerable<ILicense>)VirtualMethodDispatcher.Invoke(8187449, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseProcessor).TypeHandle), null, args);
		}
		private LicenseProcessor(System.Collections.IEnumerable licenses, System.Type type)
		{
			// A null licenses sequence is rejected at once. There is no such check on type, so it
			// must be non-null because its AssemblyQualifiedName is read directly.
			if (licenses == null)
			{
				throw new ArgumentNullException(StringTable.GetString(23761));
			}
			this.licenses = licenses;
			// Requires Find to return an entry for this type name; only that entry's Builder is
			// kept.
			this.builder = LicenseBuilderRegistry.Find(type.AssemblyQualifiedName).Builder;
		}
		public System.Collections.Generic.IEnumerator<ILicense> GetEnumerator()
		{
			// The starting state comes from ValueTable entry 1, and owner gives the enumerator its
			// link back to this processor.
			Enumerator enumerator = new Enumerator(ValueTable.GetInt32(1))
			{
				owner = this
			};
			return enumerator;
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (System.Collections.IEnumerator)VirtualMethodDispatcher.Invoke(8187650, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
		}
		private bool ShouldProcess(ILicense license)
		{
			object[] args = new object[]
			{
				license
			};
			return (bool)VirtualMethodDispatcher.Invoke(8180528, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, args);
		}
		private System.Collections.IEnumerable licenses;
		private LicenseBuilderEntry builder;
		private sealed class Enumerator : System.Collections.Generic.IEnumerator<ILicense>, IDisposable, System.Collections.IEnumerator
		{
			public Enumerator(int state)
			{
				this.state = state;
			}
			void IDisposable.Dispose()
			{
				VirtualMethodDispatcher.Invoke(8180805, null, this, null);
			}
			bool System.Collections.IEnumerator.MoveNext()
			{
				return (bool)VirtualMethodDispatcher.Invoke(8181410, null, this, null);
			}
			void System.Collections.IEnumerator.Reset()
			{
				// Restarting is not supported; call GetEnumerator again for a fresh enumerator.
				throw new System.NotSupportedException();
			}
			private void OnFinally()
			{
				VirtualMethodDispatcher.Invoke(8186245, null, this, null);
			}
			ILicense System.Collections.Generic.IEnumerator<ILicense>.Current
			{
				get
				{
					// Returns the current field as is; both Current properties read that same
					// field.
					return this.current;
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return this.current;
				}
			}
			public LicenseProcessor owner;
			private int state;
			private ILicense current;
			private System.Collections.IEnumerator licenseEnumerator;
			private ILicense license;
		}
	}
}
