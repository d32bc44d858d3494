/*
 * Implements ILicenseStoreLock over a named OS semaphore, so processes that open the same prefixed
 * name share one lock. Wait and Release map directly onto WaitOne and Release, and Dispose closes
 * this handle.
 */
using System;
using System.Threading;

namespace Torsavex.Licensing
{
	internal sealed class NamedSemaphoreLock : ILicenseStoreLock, IDisposable
	{
		internal NamedSemaphoreLock(string name)
		{
			bool createdNew;
			this.semaphore = new Semaphore(ObfuscatedConstants.GetInt32(1), ObfuscatedConstants.GetInt32(99), EncryptedStrings.Get(42004) + name, out createdNew);
		}

		public void Dispose()
		{
			this.semaphore.Dispose();
		}

		public void Release()
		{
			this.semaphore.Release();
		}

		public bool Wait(int millisecondsTimeout)
		{
			return this.semaphore.WaitOne(millisecondsTimeout);
		}

		private readonly Semaphore semaphore;
	}
}
