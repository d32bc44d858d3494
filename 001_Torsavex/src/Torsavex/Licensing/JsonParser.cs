/*
 * Turns a JSON string into a tpiafooe node through tpiafpag.dxjhsevk. Its static helpers take the
 * text in a StringBuilder together with a strict flag, or with a start index and a token to read.
 * Depth is a plain read-write property over the depth field.
 */
using System.Reflection;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class JsonParser
	{
		public int Depth
		{
			get
			{
				return this.depth;
			}
			set
			{
				this.depth = value;
			}
		}

		public tpiafooe Parse(string json)
		{
			object[] array = new object[]
			{
				json
			};
			return (tpiafooe)tpiafpag.dxjhsevk(6790594, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		private static object ParseValue(StringBuilder buffer, bool strict)
		{
			object[] array = new object[]
			{
				buffer,
				strict
			};
			return (object)tpiafpag.dxjhsevk(6791115, null, null, array);
		}

		private static int ReadToken(StringBuilder buffer, int index, string token)
		{
			object[] array = new object[]
			{
				buffer,
				index,
				token
			};
			return (int)tpiafpag.dxjhsevk(6790076, null, null, array);
		}

		private int depth;
	}
}
