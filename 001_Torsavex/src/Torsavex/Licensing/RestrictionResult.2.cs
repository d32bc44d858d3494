/*
 * Carries the outcome of one restriction check: a numeric code fixed at construction, plus a
 * settable name, description, message and exception.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class RestrictionResult
	{
		private int _code;
		private string _name;
		private string _description;
		private string _message;
		private Exception _exception;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Description
		{
			set { _description = value; }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public Exception Exception
		{
			get { return _exception; }
			set { _exception = value; }
		}

		/// <summary>
		/// The code is set only here.
		/// </summary>
		public RestrictionResult(int code)
		{
			_code = code;
		}
	}
}
