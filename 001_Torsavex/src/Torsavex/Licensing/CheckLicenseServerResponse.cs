using System;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing
{
 /// <summary>
 /// Immutable snapshot of a license check reply, copied field by field when it is constructed.
 /// </summary>
 internal sealed class CheckLicenseServerResponse
 {
  /// <summary>
  /// Indicates whether or not the request was successfull.
  /// </summary>
  private readonly bool _success;

  /// <summary>
  /// A message describing the error encountered.
  /// </summary>
  /// <value>
  /// A <see cref="string"/> describing the error encountered,
  /// if the request was unsuccessful.
  /// </value>
  private readonly string _message;

  /// <summary>
  /// The identifier of the license.
  /// </summary>
  /// <value>
  /// A <see cref="string"/> containing the id of the license
  /// being validated.
  /// </value>
  private readonly string _licenseId;

  /// <summary>
  /// Indicates whether or not the license has been revoked from use.
  /// </summary>
  /// <value>
  /// <see langword="true"/> indicates that the license is revoked,
  /// otherwise <see langword="false"/>.
  /// </value>
  private readonly bool _revoked;

  /// <summary>
  /// Indicates what licensing mode the license is using.
  /// </summary>
  private readonly LicensingMode _mode;

  /// <summary>
  /// The date/time that the license was issued.
  /// </summary>
  private readonly DateTime? _issuedAt;

  /// <summary>
  /// The date/time that the license expires.
  /// </summary>
  private readonly DateTime? _expireAt;

  /// <summary>
  /// The date/time that the support for the license expires.
  /// </summary>
  private readonly DateTime? _supportExpireAt;

  public CheckLicenseServerResponse(CheckLicenseResponse response)
  {
   _success = response.Success;
   // This is copied as given, whether or not the request succeeded.
   _message = response.Message;
   _licenseId = response.LicenseId;
   // A missing revoked flag is treated as false, so the license is not revoked.
   _revoked = response.Revoked ?? default;
   _mode = response.LicensingMode;
   // A missing timestamp stays null rather than becoming a default date, so null means the reply
   // had no value.
   _issuedAt = response.IssuedAt?.ToDateTime();
   _expireAt = response.ExpireAt?.ToDateTime();
   _supportExpireAt = response.SupportExpireAt?.ToDateTime();
  }
 }
}
