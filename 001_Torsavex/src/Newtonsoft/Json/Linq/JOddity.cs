using System;

namespace Newtonsoft.Json.Linq
{
#pragma warning disable 1591

	/// <summary>
	/// An error during parsing.
	/// </summary>
	internal sealed class JOddity : Exception
	{
		#region Fields

		private int position;
		#endregion

		#region Properties
		
		/// <summary>
		/// Gets the index where the error occured.
		/// </summary>
		public int Position
		{
			get
			{
				return this.position;
			}
		}
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public JOddity(string message)
			: base(message)
		{}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public JOddity(string message, int pos)
			: base(message)
		{
			this.position = pos;
		}
		
		/// <summary>
		/// Gets the exception message.
		/// </summary>
		/// <value>The exception message.</value>
		public override string Message
		{
			get
			{
				return string.Format("", this.Position, base.Message);
			}
		}
	}

#pragma warning restore 1591
}
