using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Pairs an untyped sequence of licenses with information looked up from a type, and hands out
	/// independent enumerators over that sequence.
	/// </summary>
	internal sealed class TypedLicenseEnumerable : global::System.Collections.Generic.IEnumerable<global::Torsavex.Licensing.ILicense>, global::System.Collections.IEnumerable
	{
		private global::System.Collections.IEnumerable _licenses = default(global::System.Collections.IEnumerable);

		/// <summary>
		/// Taken from the hgqdirne member of the result that hvohutqg returns for the type's
		/// assembly-qualified name.
		/// </summary>
		private global::Torsavex.Licensing.iovmoqra _licenseInfo = default(global::Torsavex.Licensing.iovmoqra);

		/// <summary>
		/// Constructs an Enumerable from an IEnumerable.
		/// </summary>
		/// <param name="licenses">The licenses to be wrapped.</param>
		/// <param name="type">The type of the license to be wrapped.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public static global::System.Collections.Generic.IEnumerable<global::Torsavex.Licensing.ILicense> Create(global::System.Collections.Generic.IEnumerable<global::Torsavex.Licensing.ILicense> licenses, global::System.Type type) => (global::System.Collections.Generic.IEnumerable<global::Torsavex.Licensing.ILicense>)global::iovmordu.rlynaavs(5130921, global::System.Reflection.MethodBase.GetMethodFromHandle(global::System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(global::Torsavex.Licensing.TypedLicenseEnumerable).TypeHandle), null, new object[] { licenses, type });

		/// <summary>
		/// Private, so instances can only be built from inside this class.
		/// </summary>
		private TypedLicenseEnumerable(global::System.Collections.IEnumerable licenses, global::System.Type type)
		{
			// Rejecting null here lets enumerators read _licenses without checking it.
			if (licenses == null)
			{
				throw new global::System.ArgumentNullException(global::iovmordj.rlynaauu(48279));
			}
			_licenses = licenses;
			// The type is not checked for null, so a null type throws NullReferenceException when
			// its AssemblyQualifiedName is read.
			_licenseInfo = global::Torsavex.Licensing.iovmoqrb.hvohutqg(type.AssemblyQualifiedName).hgqdirne;
		}

		/// <summary>
		/// Each call builds a new enumerator in state 0 and links it to this instance through
		/// Owner, so several enumerations can run side by side.
		/// </summary>
		[global::System.Runtime.CompilerServices.IteratorStateMachine(typeof(global::Torsavex.Licensing.TypedLicenseEnumerable.Enumerator))]
		public global::System.Collections.Generic.IEnumerator<global::Torsavex.Licensing.ILicense> GetEnumerator() => new global::Torsavex.Licensing.TypedLicenseEnumerable.Enumerator(global::iovmordk.rlynaauy(0))
		{
			Owner = this
		};

		/// <summary>
		/// The non-generic form passes this instance and its own method handle to rlynaavs and
		/// casts the result to IEnumerator.
		/// </summary>
		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() => (global::System.Collections.IEnumerator)global::iovmordu.rlynaavs(5131210, global::System.Reflection.MethodBase.GetMethodFromHandle(global::System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

		private bool IsMatch(global::Torsavex.Licensing.ILicense license) => (bool)global::iovmordu.rlynaavs(5132186, global::System.Reflection.MethodBase.GetMethodFromHandle(global::System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { license });

		/// <summary>
		/// Enumerator whose progress is kept in _state and whose last yielded license is kept in
		/// _current.
		/// </summary>
		private sealed class Enumerator : global::System.Collections.Generic.IEnumerator<global::Torsavex.Licensing.ILicense>, global::System.IDisposable, global::System.Collections.IEnumerator
		{
			private int _state = default(int);

			private global::Torsavex.Licensing.ILicense _current = default(global::Torsavex.Licensing.ILicense);

			/// <summary>
			/// MoveNext can only reach the wrapped sequence through Owner, so it must be set before
			/// the first MoveNext, as GetEnumerator does.
			/// </summary>
			public global::Torsavex.Licensing.TypedLicenseEnumerable Owner = default(global::Torsavex.Licensing.TypedLicenseEnumerable);

			/// <summary>
			/// Not set by the constructor; any value comes from code run behind MoveNext.
			/// </summary>
			private global::System.Collections.IEnumerator _innerEnumerator = default(global::System.Collections.IEnumerator);

			private global::Torsavex.Licensing.ILicense _license = default(global::Torsavex.Licensing.ILicense);

			public Enumerator(int state)
			{
				_state = state;
			}

			void global::System.IDisposable.Dispose() => global::iovmordu.rlynaavs(5124100, null, this, null);

			bool global::System.Collections.IEnumerator.MoveNext() => (bool)global::iovmordu.rlynaavs(5124882, null, this, null);

			private void Finally() => global::iovmordu.rlynaavs(5125080, null, this, null);

			/// <summary>
			/// Holds the default null before the first MoveNext.
			/// </summary>
			global::Torsavex.Licensing.ILicense global::System.Collections.Generic.IEnumerator<global::Torsavex.Licensing.ILicense>.Current => _current;

			/// <summary>
			/// To enumerate again, callers must ask the owner for a new enumerator.
			/// </summary>
			void global::System.Collections.IEnumerator.Reset() => throw new global::System.NotSupportedException();

			object global::System.Collections.IEnumerator.Current => _current;
		}
	}
}
