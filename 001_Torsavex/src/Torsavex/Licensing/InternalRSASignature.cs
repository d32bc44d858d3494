/*
 * Holds a 32-bit value, taken from the caller or from System.Random.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class InternalRSASignature
	{
		private readonly uint m_rndnn;
		private ulong m_kk1, m_kk2;

		public InternalRSASignature()
		{
			var random = new Random();
			var entropy = new byte[7];
			random.NextBytes(entropy);
			// ToInt32 reads only the first four random bytes.
			m_rndnn = (uint)BitConverter.ToInt32(entropy, 0);
		}

		public InternalRSASignature(int _n)
		{
			m_rndnn = (uint)_n;
		}
	}
}
