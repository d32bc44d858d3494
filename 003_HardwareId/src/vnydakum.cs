using System;

internal sealed class vnydakum : EventArgs
{
  private string filePath;
  private bool cancel;

  public bool uyfymtqy
  {
    get
    {
      return this.cancel;
    }
  }

  public vnydakum(string filePath)
  {
    if (filePath == null)
      throw new ArgumentNullException(vnydalay.kaikkoud("\uE401\uE45A\uE45C\uE45C\uE44F", 62206));
    this.filePath = filePath;
  }
}
