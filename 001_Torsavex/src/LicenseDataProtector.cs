/*
 * Encrypts and decrypts strings with a key derived from a license and returns the results as
 * Base64 text. The constructor builds that key once from the license Id plus the licensee name and
 * contact info. Each call then passes the key and the key source's riccpwfv bytes to a new
 * iiykppuj instance.
 */
using System;
using System.Text;
using Torsavex.Licensing;

internal sealed class LicenseDataProtector : iiykpprx
{
  private iiykppto keySource;
  private byte[] licenseKey;

  public string xkdrpvnq => iiykpqeg.cpuhcaaz("", 58335);

  public LicenseDataProtector(iiykppto keySource, ILicense license)
  {
    this.keySource = keySource;
    this.InitializeKey(license);
  }

  /// <summary>
  /// A null Licensee adds nothing, so licenses with the same Id and no licensee produce the same
  /// input string.
  /// </summary>
  private void InitializeKey(ILicense license)
  {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append(license.Id);
    if (license.Licensee != null)
    {
      stringBuilder.Append(license.Licensee.Name);
      stringBuilder.Append(license.Licensee.ContactInfo);
    }
    this.licenseKey = iiykppup.jpftyrox(stringBuilder.ToString());
    iiykppup.jpftyroy(this.licenseKey);
    iiykppup.jpftyroy(this.keySource.riccpwfv);
  }

  public string wrvsnfjt(string text)
  {
    // Null and empty input both return an empty string without touching the cipher, and decryption
    // does the same.
    if (string.IsNullOrEmpty(text))
      return string.Empty;
    byte[] bytes = Encoding.UTF8.GetBytes(text);
    byte[] encrypted = new iiykppuj().abwkyclc(bytes, this.licenseKey, this.keySource.riccpwfv);
    return Convert.ToBase64String(encrypted, 0, encrypted.Length);
  }

  public string wrvsnfju(string text)
  {
    if (string.IsNullOrEmpty(text))
      return string.Empty;
    // Text that is not valid Base64 makes Convert.FromBase64String throw FormatException before
    // any decryption.
    byte[] decrypted = new iiykppuj().abwkycld(Convert.FromBase64String(text), this.licenseKey, this.keySource.riccpwfv);
    return Encoding.UTF8.GetString(decrypted);
  }
}
