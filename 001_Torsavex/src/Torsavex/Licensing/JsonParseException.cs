/*
 * An exception for JSON parse failures that can carry an int position. The one-argument
 * constructor leaves position at 0, and both Position and the overridden Message are read through
 * tpiafpag.dxjhsevk.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class JsonParseException : Exception
	{
		private int position;

		public int Position
		{
			get
			{
				return (int)tpiafpag.dxjhsevk(6794779, null, this, null);
			}
		}

		public JsonParseException(string message) : base(message)
		{
		}

		public JsonParseException(string message, int position) : base(message)
		{
			this.position = position;
		}

		public override string Message
		{
			get
			{
				return (string)tpiafpag.dxjhsevk(6793580, null, this, null);
			}
		}
	}
}
