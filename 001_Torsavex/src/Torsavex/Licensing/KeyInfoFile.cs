/*
 * Holds one user's license state for an IServiceLicenseStore: username, user key, token, key
 * bytes, failed-attempt count and time-to-live, each exposed through simple get/set properties.
 */
using System;
using Microsoft.Win32;

namespace Torsavex.Licensing
{
 internal sealed partial class KeyInfoFile : IServiceLicenseStore
 {
  protected KeyInfo Info;
  private string _filename;
  private byte[] _passphrase;
  private DateTime? _lastModifiedDate;
  private TimeSpan? _lifetime;
  private RegistryKey _registry;
  private string _username;
  private string _userKey;
  private string _licenseToken;
  private byte[] _licenseKey;
  private int _numberOfFailedAttempts;
  private TimeSpan? _timeToLive;

  /// <summary>
  /// Static, so every instance shares this one lock object.
  /// </summary>
  private static readonly Object SyncRoot = new Object();

  /// <summary>
  /// Set-only here, so callers can assign a registry key but not read it back.
  /// </summary>
  public RegistryKey Registry
  {
   set => _registry = value;
  }

  public string Username
  {
   get => _username;
   set => _username = value;
  }

  public string UserKey
  {
   get => _userKey;
   set => _userKey = value;
  }

  public string LicenseToken
  {
   get => _licenseToken;
   set => _licenseToken = value;
  }

  public byte[] LicenseKey
  {
   get => _licenseKey;
   set => _licenseKey = value;
  }

  public int NumberOfFailedAttempts
  {
   get => _numberOfFailedAttempts;
   set => _numberOfFailedAttempts = value;
  }

  public TimeSpan? TimeToLive
  {
   get => _timeToLive;
   set => _timeToLive = value;
  }

  public DateTime? LastModifiedDate
  {
   get => _lastModifiedDate;
  }

  /// <summary>
  /// Loaded depends on UserKey alone, so a null or empty UserKey means not loaded whatever other
  /// fields hold.
  /// </summary>
  public bool IsLoaded => !string.IsNullOrEmpty(UserKey);

  public KeyInfoFile(string passphrase)
  {
   _filename = passphrase;
   Info = new KeyInfo();
   // The passphrase text also goes to the filename field above; this keeps its bytes via
   // UTF8Encode.
   _passphrase = passphrase.UTF8Encode();
  }
 }
}
