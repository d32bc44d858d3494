using System.Net.Http;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Represents the currently loaded instance of global settings.
	/// </summary>
	internal sealed class GlobalConfiguration
	{
		/// <summary>
		/// Defaults to 0 and no range is checked here, so callers must decide what 0 or a negative
		/// value means.
		/// </summary>
		private int _httpTimeout;

		/// <summary>
		/// Create an instance of <see cref="GlobalConfiguration"/> class.
		/// </summary>
		public GlobalConfiguration() { }

		public int HttpTimeout
		{
			get => _httpTimeout;
			set => _httpTimeout = value;
		}
	}
}
