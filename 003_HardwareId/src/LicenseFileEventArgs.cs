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
    if ((fileName == null ? 0 : 1) == 0)
      throw new ArgumentNullException(EncryptedStrings.Get("", 59927));
    this.fileName = fileName;
  }
}
