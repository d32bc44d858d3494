/*
 * Provides machine query helpers. SplitValues hands its string and separators to
 * VirtualMachine.Invoke. QueryObjects returns a sequence of string-to-object dictionaries backed
 * by a hand-written iterator. The iterator keeps the searcher, its result collection, the
 * enumerators over objects and over their properties, and the current values as fields, so that
 * state survives between MoveNext calls. Separate release methods exist for the searcher and for
 * each enumerator layer. QueryObjects itself only builds the iterator and stores the query text,
 * so no query work happens until enumeration begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Management;
using System.Reflection;

namespace Torsavex.Licensing
{
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Extension class for several types.")]
	internal static class MachineQueries
	{
		public static string[] SplitValues(string value, params string[] separators)
		{
			object[] array = new object[] { value, separators };
			return (string[])VirtualMachine.Invoke(4711895, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(MachineQueries).TypeHandle), null, array);
		}

		public static IEnumerable<Dictionary<string, object>> QueryObjects(string query)
		{
			// The starting state comes from GetInt32(29). The object initializer sets
			// queryParameter only after the constructor has finished, so the constructor never
			// sees the query.
			return new MachineQueries.QueryIterator(ObfuscatedConstants.GetInt32(29))
			{
				queryParameter = query
			};
		}

		private sealed class QueryIterator : IEnumerable<Dictionary<string, object>>, IEnumerable, IEnumerator<Dictionary<string, object>>, IDisposable, IEnumerator
		{
			/// <summary>
			/// Stores the starting state and the id of the thread that created the iterator.
			/// </summary>
			public QueryIterator(int state)
			{
				this.state = state;
				this.initialThreadId = Environment.CurrentManagedThreadId;
			}

			void IDisposable.Dispose()
			{
				VirtualMachine.Invoke(4713199, null, this, null);
			}

			bool IEnumerator.MoveNext()
			{
				return (bool)VirtualMachine.Invoke(4714319, null, this, null);
			}

			private void ReleaseSearcher()
			{
				VirtualMachine.Invoke(4714247, null, this, null);
			}

			private void ReleaseObjectEnumerator()
			{
				VirtualMachine.Invoke(4713685, null, this, null);
			}

			private void ReleasePropertyEnumerator()
			{
				VirtualMachine.Invoke(4713659, null, this, null);
			}

			/// <summary>
			/// Returns the field as last assigned. It is null before the first MoveNext, because
			/// the constructor never sets it.
			/// </summary>
			Dictionary<string, object> IEnumerator<Dictionary<string, object>>.Current
			{
				get
				{
					return this.current;
				}
			}

			/// <summary>
			/// The sequence cannot be rewound; call QueryObjects again to get a new one.
			/// </summary>
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			object IEnumerator.Current
			{
				get
				{
					return this.current;
				}
			}

			IEnumerator<Dictionary<string, object>> IEnumerable<Dictionary<string, object>>.GetEnumerator()
			{
				return (IEnumerator<Dictionary<string, object>>)VirtualMachine.Invoke(4713535, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}

			/// <summary>
			/// The non-generic form forwards to the generic GetEnumerator, so both paths share one
			/// implementation.
			/// </summary>
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<Dictionary<string, object>>)this).GetEnumerator();
			}

			private int state;

			private Dictionary<string, object> current;

			private int initialThreadId;

			private string query;

			/// <summary>
			/// Set by the object initializer in QueryObjects. It is a separate field from the
			/// private query field.
			/// </summary>
			public string queryParameter;

			/// <summary>
			/// Each layer of the walk keeps its own field: the searcher, its results, the
			/// enumerator over them, the current object, and then the property dictionary, property
			/// enumerator, current property and value.
			/// </summary>
			private ManagementObjectSearcher mosearch;

			private ManagementObjectCollection moc;

			private ManagementObjectCollection.ManagementObjectEnumerator _enum;

			private ManagementObject mo;

			private Dictionary<string, object> dictionary;

			private PropertyDataCollection.PropertyDataEnumerator _enum2;

			private PropertyData pd;

			private object value;
		}
	}
}
