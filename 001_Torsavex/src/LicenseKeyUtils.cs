/// <summary>
/// Concatenates the environment's application name, the license Id and the restriction's Name and
/// Id, skipping a null environment or license and treating null Ids as empty, then returns
/// ktxxmqur.yeepwudx of that string.
/// </summary>
internal static class LicenseKeyUtils
{
    public static string BuildRestrictionKey(
      Torsavex.Licensing.Restriction restriction,
      Torsavex.Licensing.IEnvironmentInformation environment)
    {
      System.Text.StringBuilder stringBuilder1 = new System.Text.StringBuilder();
      if (environment != null)
        stringBuilder1.Append(environment.ApplicationName ?? System.String.Empty);
      if (restriction.License != null)
        stringBuilder1.Append(restriction.License.Id ?? System.String.Empty);
      stringBuilder1.Append(restriction.Name);
      stringBuilder1.Append(restriction.Id ?? System.String.Empty);
      return ktxxmqur.yeepwudx(stringBuilder1.ToString());
    }
}
