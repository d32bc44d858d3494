/*
 * Holds one protobuf file descriptor in a private static field and exposes it to callers through a
 * read-only static property.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using grpc = global::Grpc.Core;

namespace Torsavex.Licensing.Service.Management {

  /// <summary>Holder for reflection information generated from licensing/Management.proto</summary>
  public static partial class ManagementReflection {
    #region Descriptor
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Returns the field's current value as is, with no lazy building, locking or caching of its
    /// own.
    /// </summary>
    public static pbr::FileDescriptor Descriptor => descriptor;
    #endregion
  }
}

#endregion Designer generated code
