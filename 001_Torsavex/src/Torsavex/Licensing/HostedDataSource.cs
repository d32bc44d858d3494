/*
 * Base for hosted data sources that keep the service they were given and a thread-safe map of host
 * performance records; the finalizer calls Dispose(false).
 */
using System;
using System.Collections.Concurrent;

namespace Torsavex.Licensing
{
 internal abstract partial class HostedDataSource : HostedDataSourceBase, IDisposable
 {
  protected readonly TorsavexService Service;
  /// <summary>
  /// Keyed by string, created empty per instance.
  /// </summary>
  private readonly ConcurrentDictionary<string, HostPerformance> _performanceRecords;
  private bool _disposed;

  private readonly object _syncRoot = new object();

  protected HostedDataSource(TorsavexService service)
  {
   Service = service;
   _performanceRecords = new ConcurrentDictionary<string, HostPerformance>();
  }

  ~HostedDataSource()
  {
   // ReSharper disable once VirtualMemberCallInConstructor
   Dispose(false);
  }
 }
}
