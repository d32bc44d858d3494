/*
 * Carries a found license file's path to LicenseFileFound handlers, whose Cancel flag makes
 * FileLicenseProvider skip that file.
 */
using System;

internal sealed class LicenseFileEventArgs : EventArgs
{
  private string fileName;
  private bool cancel;
  public bool Cancel
  {
    get
    {
      return this.cancel;
    }
  }
  public LicenseFileEventArgs(string fileName)
  {
    if (fileName == null)
      throw new ArgumentNullException(EncryptedStrings.Get("", 59927));
    this.fileName = fileName;
  }
}
