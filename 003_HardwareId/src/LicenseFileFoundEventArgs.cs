/*
 * Holds the path of a found license file and exposes a read-only Cancel flag, and its constructor
 * rejects a null path.
 */
using System;

internal sealed class LicenseFileFoundEventArgs : EventArgs
{
  private string filePath;
  private bool cancel;

  public bool Cancel
  {
    get
    {
      return this.cancel;
    }
  }

  public LicenseFileFoundEventArgs(string filePath)
  {
    if (filePath == null)
      throw new ArgumentNullException(vnydalay.kaikkoud("\uE401\uE45A\uE45C\uE45C\uE44F", 62206));
    this.filePath = filePath;
  }
}
