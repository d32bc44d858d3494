/*
 * Base exception for license key failures, which hands its message straight to Exception.
 */
using System;

namespace Torsavex.Licensing
{
	class LicenseKeyException : Exception
	{
		// Constructors
		public LicenseKeyException(string message)
			:base(message)
		{
		}
	}
}
