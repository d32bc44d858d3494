/*
 * Builds, once per type initialization, the protobuf file descriptor for the licensing messages
 * and exposes it through Descriptor. The static constructor joins many StringDecryptor.Decrypt
 * results into one base64 text, turns it into descriptor bytes, and passes those bytes to
 * FromGeneratedCode. FromGeneratedCode also gets the Duration, Timestamp and CommonReflection
 * descriptors as imports. It gets sixteen message entries, each linking a CLR type and its parser
 * to an ordered list of property names. Message classes and other reflection holders read
 * Descriptor, so the first read of it triggers this whole construction.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using static Google.Protobuf.WireFormat;
namespace Torsavex.Licensing.Service {

  /// <summary>
  /// Holder for reflection information of the licensing services messages
  /// </summary>
  public static class LicensingReflection {
    #region Descriptor

    /// <summary>
    /// Assigned only inside the static constructor below and never reassigned in this class, so
    /// every reader sees the same descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// The runtime runs the static constructor before this getter first executes, so the getter
    /// never sees the field unset. If construction threw, each access raises
    /// TypeInitializationException instead of returning null.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
    #region Static constructor

    /// <summary>
    /// The runtime runs this at most once and blocks other threads until it finishes, so no lock is
    /// needed. Any exception here leaves the whole class unusable for the rest of the process,
    /// including the message types whose descriptors come from it.
    /// </summary>
    static LicensingReflection() {
      // Each Decrypt call yields one slice of a single base64 text, and the slices are joined left
      // to right before decoding. The order and the exact set of calls therefore decide the
      // resulting bytes. Moving or dropping a slice either yields different descriptor bytes or
      // makes FromBase64String throw FormatException when the joined length or characters are no
      // longer valid base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          StringDecryptor.Decrypt("", 61023) + StringDecryptor.Decrypt("", 58431) + StringDecryptor.Decrypt("", 60375) + StringDecryptor.Decrypt("", 63671) +
          StringDecryptor.Decrypt("", 61996) + StringDecryptor.Decrypt("", 63541) + StringDecryptor.Decrypt("", 58980) + StringDecryptor.Decrypt("", 58187) +
          StringDecryptor.Decrypt("", 63087) + StringDecryptor.Decrypt("", 58801) + StringDecryptor.Decrypt("", 62706) + StringDecryptor.Decrypt("", 57512) +
          StringDecryptor.Decrypt("", 58826) + StringDecryptor.Decrypt("", 60369) + StringDecryptor.Decrypt("", 62046) + StringDecryptor.Decrypt("", 57654) +
          StringDecryptor.Decrypt("", 62987) + StringDecryptor.Decrypt("", 61153) + StringDecryptor.Decrypt("", 59131) + StringDecryptor.Decrypt("", 61925) +
          StringDecryptor.Decrypt("", 60040) + StringDecryptor.Decrypt("", 60813) + StringDecryptor.Decrypt("", 58256) + StringDecryptor.Decrypt("", 61615) +
          StringDecryptor.Decrypt("", 61673) + StringDecryptor.Decrypt("", 59388) + StringDecryptor.Decrypt("", 62870) + StringDecryptor.Decrypt("", 57606) +
          StringDecryptor.Decrypt("", 61743) + StringDecryptor.Decrypt("", 58740) + StringDecryptor.Decrypt("", 59702) + StringDecryptor.Decrypt("", 59941) +
          StringDecryptor.Decrypt("", 60684) + StringDecryptor.Decrypt("", 59766) + StringDecryptor.Decrypt("", 59813) + StringDecryptor.Decrypt("", 62185) +
          StringDecryptor.Decrypt("", 58334) + StringDecryptor.Decrypt("", 59596) + StringDecryptor.Decrypt("", 59454) + StringDecryptor.Decrypt("", 62800) +
          StringDecryptor.Decrypt("", 58042) + StringDecryptor.Decrypt("", 57579) + StringDecryptor.Decrypt("", 63623) + StringDecryptor.Decrypt("", 60372) +
          StringDecryptor.Decrypt("", 63235) + StringDecryptor.Decrypt("", 61734) + StringDecryptor.Decrypt("", 57638) + StringDecryptor.Decrypt("", 60122) +
          StringDecryptor.Decrypt("", 61510) + StringDecryptor.Decrypt("", 62054) + StringDecryptor.Decrypt("", 61406) + StringDecryptor.Decrypt("", 62483) +
          StringDecryptor.Decrypt("", 57618) + StringDecryptor.Decrypt("", 58191) + StringDecryptor.Decrypt("", 57496) + StringDecryptor.Decrypt("", 60879) +
          StringDecryptor.Decrypt("", 62032) + StringDecryptor.Decrypt("", 62180) + StringDecryptor.Decrypt("", 63361) + StringDecryptor.Decrypt("", 61009) +
          StringDecryptor.Decrypt("", 57664) + StringDecryptor.Decrypt("", 58824) + StringDecryptor.Decrypt("", 60109) + StringDecryptor.Decrypt("", 61070) +
          StringDecryptor.Decrypt("", 61898) + StringDecryptor.Decrypt("", 61174) + StringDecryptor.Decrypt("", 61644) + StringDecryptor.Decrypt("", 57637) +
          StringDecryptor.Decrypt("", 62084) + StringDecryptor.Decrypt("", 57700) + StringDecryptor.Decrypt("", 62905) + StringDecryptor.Decrypt("", 63282) +
          StringDecryptor.Decrypt("", 63029) + StringDecryptor.Decrypt("", 62895) + StringDecryptor.Decrypt("", 59609) + StringDecryptor.Decrypt("", 62421) +
          StringDecryptor.Decrypt("", 60193) + StringDecryptor.Decrypt("", 61481) + StringDecryptor.Decrypt("", 62734));
      // FromGeneratedCode parses the bytes and resolves imported types against the three
      // dependency descriptors, so the Duration, Timestamp and Common descriptors must already be
      // built. It then pairs the i-th message in the descriptor with the i-th
      // GeneratedClrTypeInfo, so the sixteen entries must follow the descriptor's message order.
      // Within each entry, the property-name array must match that message's field order one to
      // one. For example, License supplies five names for five fields, while LicenseToken supplies
      // ten. The outer nulls mean no file-level enums or extensions are registered. The four
      // trailing nulls per entry mean no oneofs, nested enums, extensions or nested messages.
      // Several request types pass identical Decrypt argument lists, so they register the same
      // names in the same positions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(License), License.Parser, new[]{ StringDecryptor.Decrypt("", 59905), StringDecryptor.Decrypt("", 57718), StringDecryptor.Decrypt("", 57788), StringDecryptor.Decrypt("", 61811), StringDecryptor.Decrypt("", 60366) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(RequestLicenseRequest), RequestLicenseRequest.Parser, new[]{ StringDecryptor.Decrypt("", 57973), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(RequestLicenseResponse), RequestLicenseResponse.Parser, new[]{ StringDecryptor.Decrypt("", 59219), StringDecryptor.Decrypt("", 61263), StringDecryptor.Decrypt("", 57375), StringDecryptor.Decrypt("", 63294), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 63397), StringDecryptor.Decrypt("", 61604) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ReleaseLicenseRequest), ReleaseLicenseRequest.Parser, new[]{ StringDecryptor.Decrypt("", 61263), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ReleaseLicenseResponse), ReleaseLicenseResponse.Parser, new[]{ StringDecryptor.Decrypt("", 59905), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 63397) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(HeartbeatRequest), HeartbeatRequest.Parser, new[]{ StringDecryptor.Decrypt("", 61263), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(HeartbeatResponse), HeartbeatResponse.Parser, new[]{ StringDecryptor.Decrypt("", 63560), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 63397), StringDecryptor.Decrypt("", 57375), StringDecryptor.Decrypt("", 63294) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ActivateLicenseRequest), ActivateLicenseRequest.Parser, new[]{ StringDecryptor.Decrypt("", 57973), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ActivateLicenseResponse), ActivateLicenseResponse.Parser, new[]{ StringDecryptor.Decrypt("", 63408), StringDecryptor.Decrypt("", 61263), StringDecryptor.Decrypt("", 57375), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 63397), StringDecryptor.Decrypt("", 61604) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(DeactivateLicenseRequest), DeactivateLicenseRequest.Parser, new[]{ StringDecryptor.Decrypt("", 57973), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(DeactivateLicenseResponse), DeactivateLicenseResponse.Parser, new[]{ StringDecryptor.Decrypt("", 59905), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 63397) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ValidateLicenseRequest), ValidateLicenseRequest.Parser, new[]{ StringDecryptor.Decrypt("", 57973), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ValidateLicenseResponse), ValidateLicenseResponse.Parser, new[]{ StringDecryptor.Decrypt("", 63408), StringDecryptor.Decrypt("", 61263), StringDecryptor.Decrypt("", 57375), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 63397), StringDecryptor.Decrypt("", 61604) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(LicenseInfoRequest), LicenseInfoRequest.Parser, new[]{ StringDecryptor.Decrypt("", 57973), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 63501) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(LicenseInfoResponse), LicenseInfoResponse.Parser, new[]{ StringDecryptor.Decrypt("", 59491), StringDecryptor.Decrypt("", 59905), StringDecryptor.Decrypt("", 63397), StringDecryptor.Decrypt("", 58476), StringDecryptor.Decrypt("", 57718), StringDecryptor.Decrypt("", 62748), StringDecryptor.Decrypt("", 57377), StringDecryptor.Decrypt("", 57788), StringDecryptor.Decrypt("", 61811) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(LicenseToken), LicenseToken.Parser, new[]{ StringDecryptor.Decrypt("", 61237), StringDecryptor.Decrypt("", 59905), StringDecryptor.Decrypt("", 62748), StringDecryptor.Decrypt("", 63040), StringDecryptor.Decrypt("", 61392), StringDecryptor.Decrypt("", 63501), StringDecryptor.Decrypt("", 59068), StringDecryptor.Decrypt("", 57377), StringDecryptor.Decrypt("", 57788), StringDecryptor.Decrypt("", 60432) }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
