/*
 * A JSON object node that keeps an ordered list of tpiafoof entries and exposes it through
 * IList<tpiafoof>, string and int indexers, and typed helpers that add by name. Apart from the
 * constructor, Clear is the only member that touches the properties list itself. Every other
 * member packs its arguments into an object array in parameter order and passes them, with an id
 * and this instance, to tpiafpag.dxjhsevk, then casts the result to the declared type. Some
 * members also pass the current method resolved against the runtime type, and others pass null
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class JsonObject : tpiafooe, IList<tpiafoof>, ICollection<tpiafoof>, IEnumerable<tpiafoof>, IEnumerable
	{
		/// <summary>
		/// The list is created empty in the constructor and emptied in place by Clear; the shown
		/// code never assigns it a new list.
		/// </summary>
		private List<tpiafoof> properties;

		public JsonObject()
		{
			this.properties = new List<tpiafoof>();
		}

		public List<tpiafoof> Properties
		{
			get
			{
				return (List<tpiafoof>)tpiafpag.dxjhsevk(6804990, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
			}
		}

		/// <summary>
		/// This indexer is keyed by property name and works with plain object values. The int
		/// indexer below works with tpiafoof entries by position.
		/// </summary>
		public object this[string property]
		{
			get
			{
				object[] array = new object[]
				{
					property
				};
				return (object)tpiafpag.dxjhsevk(6809028, null, this, array);
			}
			set
			{
				// The setter packs the name first and the value second, and the call receives them
				// in that order.
				object[] array = new object[]
				{
					property,
					value
				};
				tpiafpag.dxjhsevk(6796878, null, this, array);
			}
		}

		public tpiafoof this[int index]
		{
			get
			{
				object[] array = new object[]
				{
					index
				};
				return (tpiafoof)tpiafpag.dxjhsevk(6795394, null, this, array);
			}
			set
			{
				object[] array = new object[]
				{
					index,
					value
				};
				// Unlike its getter, the int-index setter also passes the current method resolved
				// for the runtime type.
				tpiafpag.dxjhsevk(6786839, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
			}
		}

		public override bool qatsignp
		{
			get
			{
				return (bool)tpiafpag.dxjhsevk(6786682, null, this, null);
			}
		}

		public int Count
		{
			get
			{
				return (int)tpiafpag.dxjhsevk(6785372, null, this, null);
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return (bool)tpiafpag.dxjhsevk(6785215, null, this, null);
			}
		}

		/// <summary>
		/// Clear empties the backing list directly rather than through tpiafpag.dxjhsevk, and it
		/// keeps the same list instance.
		/// </summary>
		public void Clear()
		{
			this.properties.Clear();
		}

		/// <summary>
		/// This override of the base Add takes any object. The overload below takes a tpiafoof, so
		/// C# overload resolution binds a call with a tpiafoof-typed argument to that more specific
		/// overload.
		/// </summary>
		public override void Add(object value)
		{
			object[] array = new object[]
			{
				value
			};
			tpiafpag.dxjhsevk(6785844, null, this, array);
		}

		public void Add(tpiafoof property)
		{
			object[] array = new object[]
			{
				property
			};
			tpiafpag.dxjhsevk(6785694, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// AddValue, AddFlag, AddNumber, AddString and AddInteger all pack name then value. They
		/// differ only in the id they pass and the declared value type.
		/// </summary>
		public void AddValue(string name, object value)
		{
			object[] array = new object[]
			{
				name,
				value
			};
			tpiafpag.dxjhsevk(6786993, null, this, array);
		}

		public void AddFlag(string name, object value)
		{
			object[] array = new object[]
			{
				name,
				value
			};
			tpiafpag.dxjhsevk(6784486, null, this, array);
		}

		public void AddNumber(string name, object value)
		{
			object[] array = new object[]
			{
				name,
				value
			};
			tpiafpag.dxjhsevk(6784983, null, this, array);
		}

		/// <summary>
		/// The whole dictionary travels as a single argument, not as separate entries.
		/// </summary>
		public void AddRange(IDictionary values)
		{
			object[] array = new object[]
			{
				values
			};
			tpiafpag.dxjhsevk(6784556, null, this, array);
		}

		public void AddString(string name, string value)
		{
			object[] array = new object[]
			{
				name,
				value
			};
			tpiafpag.dxjhsevk(6783376, null, this, array);
		}

		public void AddInteger(string name, int? value)
		{
			// A null int? is boxed as a plain null in the array, so the call sees null and not an
			// empty nullable wrapper.
			object[] array = new object[]
			{
				name,
				value
			};
			tpiafpag.dxjhsevk(6783329, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		public override string ToString()
		{
			return (string)tpiafpag.dxjhsevk(6783989, null, this, null);
		}

		/// <summary>
		/// The generic enumerator passes the current method, while the non-generic one below passes
		/// null.
		/// </summary>
		public IEnumerator<tpiafoof> GetEnumerator()
		{
			return (IEnumerator<tpiafoof>)tpiafpag.dxjhsevk(6783687, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)tpiafpag.dxjhsevk(6784199, null, this, null);
		}

		/// <summary>
		/// IndexOf, Insert, RemoveAt, Remove, Contains and CopyTo complete the IList and
		/// ICollection contract. Each one forwards its arguments in declaration order.
		/// </summary>
		public int IndexOf(tpiafoof property)
		{
			object[] array = new object[]
			{
				property
			};
			return (int)tpiafpag.dxjhsevk(6783520, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		public void Insert(int index, tpiafoof property)
		{
			object[] array = new object[]
			{
				index,
				property
			};
			tpiafpag.dxjhsevk(6786124, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		public void RemoveAt(int index)
		{
			object[] array = new object[]
			{
				index
			};
			tpiafpag.dxjhsevk(6795696, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		public bool Remove(tpiafoof property)
		{
			object[] array = new object[]
			{
				property
			};
			return (bool)tpiafpag.dxjhsevk(6796188, null, this, array);
		}

		public bool Contains(tpiafoof property)
		{
			object[] array = new object[]
			{
				property
			};
			return (bool)tpiafpag.dxjhsevk(6796019, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// The target array is passed by reference inside the packed array, so anything the call
		/// writes into it is visible to the caller.
		/// </summary>
		public void CopyTo(tpiafoof[] target, int arrayIndex)
		{
			object[] array = new object[]
			{
				target,
				arrayIndex
			};
			tpiafpag.dxjhsevk(6794706, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// A null result casts to a null tpiafoof without error.
		/// </summary>
		public tpiafoof Find(string name)
		{
			object[] array = new object[]
			{
				name
			};
			return (tpiafoof)tpiafpag.dxjhsevk(6794390, null, this, array);
		}

		private int IndexOfName(string name)
		{
			object[] array = new object[]
			{
				name
			};
			// The result is unboxed to int, so a null return here would throw instead of giving a
			// position.
			return (int)tpiafpag.dxjhsevk(6795057, null, this, array);
		}
	}
}
