/*
 * A JSON array node whose elements live in a list created once in the constructor. Count reads
 * that list directly. Adding, text output, enumeration and the overridden nfrjnfsh flag each pass
 * an id, this instance and any arguments, packed into an object array, to tpiafpag.dxjhsevk and
 * cast what it returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class JsonArray : tpiafooe, IEnumerable<object>, IEnumerable
	{
		public JsonArray()
		{
			// Items has no setter, so this list stays the same instance for the object's lifetime,
			// and Count reflects it without any call through tpiafpag.dxjhsevk.
			this.Items = new List<object>();
		}

		public List<object> Items { get; }

		public override bool nfrjnfsh
		{
			get
			{
				return (bool)tpiafpag.dxjhsevk(6807245, null, this, null);
			}
		}

		public int Count => this.Items.Count;

		public override void Add(object value)
		{
			object[] array = new object[]
			{
				value
			};
			tpiafpag.dxjhsevk(6807077, null, this, array);
		}

		public override string ToString()
		{
			return (string)tpiafpag.dxjhsevk(6805689, null, this, null);
		}

		public IEnumerator<object> GetEnumerator()
		{
			return (IEnumerator<object>)tpiafpag.dxjhsevk(6806411, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)tpiafpag.dxjhsevk(6806240, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
		}
	}
}
