/*
 * Finds and parses license text for a type, first from text the context returns for it and
 * otherwise by reading fresh text, with retries, from an embedded resource, a configured path, an
 * environment variable, the application-domain license file or candidate files in search
 * directories. GetLicense and its async twin follow the same flow, and each passes the successful
 * text back through context.vgdfxvmj. Every existing candidate file raises the licenseFileFound
 * event, and the event args can reject the file. Failures other than vnydakrn are wrapped in
 * vnydakrn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal sealed class vnydakun : vnydakur, vnydakus
{
  private vnydakto readerSettings;
  private string[] searchDirectories;
  private string licenseFilePath;
  private string environmentVariableName;
  /// <summary>
  /// Number of read attempts; the readers treat any value below 1 as 1.
  /// </summary>
  private int retryCount = 5;
  /// <summary>
  /// Milliseconds to wait between failed attempts; zero or a negative value disables the wait.
  /// </summary>
  private int retryDelay = 100;
  private vnydaktq readerContext;
  /// <summary>
  /// Raised once per check of an existing file; the args decide whether that file is accepted.
  /// </summary>
  private EventHandler<vnydakum> licenseFileFound;

  public string[] hobfwqjq
  {
    get
    {
      return this.searchDirectories;
    }
  }

  public string hobfwqjr
  {
    get
    {
      return this.licenseFilePath;
    }
  }

  public string hobfwqjs
  {
    get
    {
      return this.environmentVariableName;
    }
  }

  public int hobfwqjt
  {
    get
    {
      return this.retryCount;
    }
  }

  public int hobfwqju
  {
    get
    {
      return this.retryDelay;
    }
  }

  public vnydakto hobfwqjv
  {
    get
    {
      return this.readerSettings;
    }
  }

  public vnydaktq hobfwqjw
  {
    get
    {
      return this.readerContext;
    }
  }

  /// <summary>
  /// Parses the context's text first; fresh text is read only when that text is null or parses to
  /// null. str always holds the text that produced the result, so the matching text reaches
  /// vgdfxvmj. Returns null if parsing yields nothing.
  /// </summary>
  public vnydaksx GetLicense(
    vnydakte context,
    Type type,
    object instance)
  {
    vnydaksx vnydaksx = (vnydaksx) null;
    try
    {
      string str = context.vgdfxvmi(type);
      if (str != null)
        vnydaksx = this.ParseLicense(str, context, type, instance);
      if (vnydaksx == null)
      {
        str = this.ReadLicenseText(context, type);
        if (str != null)
          vnydaksx = this.ParseLicense(str, context, type, instance);
      }
      if (vnydaksx != null)
        context.vgdfxvmj(type, str);
    }
    catch (Exception ex)
    {
      // An existing vnydakrn is rethrown as is so it is not wrapped twice; any other exception,
      // including the FileNotFoundException from an exhausted search, is wrapped with the type and
      // instance.
      if (ex is vnydakrn)
        throw;
      else
        throw new vnydakrn(type, instance, ex.Message, ex);
    }
    return vnydaksx;
  }

  /// <summary>
  /// Same order of sources as GetLicense; only the fresh read awaits and observes the token, and a
  /// cancellation exception is wrapped in vnydakrn like any other failure.
  /// </summary>
  public async Task<vnydaksx> pppdbnsf(
    vnydakte context,
    Type type,
    object instance,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    vnydaksx result = (vnydaksx) null;
    try
    {
      string str = context.vgdfxvmi(type);
      if (str != null)
        result = this.ParseLicense(str, context, type, instance);
      if (result == null)
      {
        str = await this.ReadLicenseTextAsync(context, type, cancellationToken);
        if (str != null)
          result = this.ParseLicense(str, context, type, instance);
      }
      if (result != null)
        context.vgdfxvmj(type, str);
    }
    catch (Exception ex)
    {
      if (!(ex is vnydakrn))
        throw new vnydakrn(type, instance, ex.Message, ex);
      throw;
    }
    return result;
  }

  private vnydaksx ParseLicense(
    string licenseText,
    vnydakte context,
    Type type,
    object instance)
  {
    // A new reader is built for each parse, so it always carries the current settings and context.
    return this.CreateReader(licenseText).xvvplbdx(licenseText, context, type, instance);
  }

  private void OnLicenseFileFound(vnydakum args)
  {
    // Copying the delegate into a local before the null check keeps a concurrent unsubscribe from
    // causing a call on null.
    EventHandler<vnydakum> eventHandler = this.licenseFileFound;
    if (eventHandler == null)
      return;
    eventHandler((object) this, args);
  }

  private vnydaksj CreateReader(string licenseText)
  {
    // The reader is obtained from the text itself, and the settings and context are attached
    // before it parses.
    vnydaksj reader = vnydaksj.xvvplbdp(licenseText);
    reader.aaumyiji = this.hobfwqjv;
    reader.aaumyijj = this.hobfwqjw;
    return reader;
  }

  private string ReadLicenseText(vnydakte context, Type type)
  {
    List<Exception> exceptionList = new List<Exception>();
    // At least one attempt is made: a retry count of 0 or -3 still gives one try.
    int num1 = Math.Max(this.hobfwqjt, 1);
    int num2 = 0;
    while (num2 < num1)
    {
      try
      {
        using (Stream stream = this.OpenLicenseStream(context, type))
          return new StreamReader(stream).ReadToEnd();
      }
      catch (FileNotFoundException)
      {
        // A missing file ends the loop at once, because retrying cannot help; the exception
        // propagates to GetLicense.
        throw;
      }
      catch (IOException ex)
      {
        // Other I/O errors, such as a file locked by another process, are collected and the read
        // is retried.
        exceptionList.Add((Exception) ex);
        int millisecondsTimeout = this.hobfwqju;
        // There is no wait after the last attempt: with 5 tries and 100 ms, waits follow attempts
        // 1 to 4, 400 ms in total.
        if (millisecondsTimeout > 0 && num2 < num1 - 1)
          Thread.Sleep(millisecondsTimeout);
      }
      ++num2;
    }
    // Reached only when every attempt failed with an IOException; all of them go into the
    // AggregateException, and its message is formatted with the attempt count.
    throw new AggregateException(string.Format(vnydalay.kaikkoud("\uE401\uE45A\uE45C\uE45C\uE42E\uE45C\uE458\uE459\uE453\uE458\uE450\uE45E\uE475\uE475\uE473\uE45A\uE453\uE469\uE473\uE452", 60888), (object) num1), (IEnumerable<Exception>) exceptionList);
  }

  private async Task<string> ReadLicenseTextAsync(
    vnydakte context,
    Type type,
    CancellationToken cancellationToken)
  {
    List<Exception> exceptionList = new List<Exception>();
    int num1 = Math.Max(this.hobfwqjt, 1);
    int num2 = 0;
    while (num2 < num1)
    {
      try
      {
        using (Stream stream = this.OpenLicenseStream(context, type))
          return await new StreamReader(stream).ReadToEndAsync();
      }
      catch (FileNotFoundException)
      {
        throw;
      }
      catch (IOException ex)
      {
        exceptionList.Add((Exception) ex);
        int millisecondsTimeout = this.hobfwqju;
        // Task.Delay observes the token, so a cancel during the wait throws at once.
        if (millisecondsTimeout > 0 && num2 < num1 - 1)
          await Task.Delay(millisecondsTimeout, cancellationToken);
      }
      // Checked after each failed attempt, so a cancel stops further retries even when no delay is
      // set.
      cancellationToken.ThrowIfCancellationRequested();
      ++num2;
    }
    throw new AggregateException(string.Format(vnydalay.kaikkoud("\uE401\uE459\uE45E\uE45E\uE45A\uE45A\uE45D\uE473\uE475\uE475\uE44A\uE456\uE45E\uE459\uE45F\uE457\uE452\uE450\uE458\uE459\uE473\uE455\uE452\uE453\uE454\uE458\uE453\uE45A\uE45C\uE475\uE452\uE45C\uE450\uE466\uE473\uE452", 62947), (object) num1), (IEnumerable<Exception>) exceptionList);
  }

  private Stream OpenLicenseStream(vnydakte context, Type type)
  {
    // The first source that yields a stream wins, in this order: a resource named after the type,
    // the configured path, the environment variable, the application-domain license file, then the
    // search directories.
    Stream manifestResourceStream = type.Assembly.GetManifestResourceStream(type.FullName + vnydalay.kaikkoud("\uE455\uE45E\uE455\uE459\uE454\uE455\uE45A\uE473\uE473\uE430\uE45D\uE452\uE458", 61043));
    if (manifestResourceStream != null)
      return manifestResourceStream;
    string hobfwqjr = this.hobfwqjr;
    // Only state 1 opens the file; a missing file (0) or a rejected one (-1) falls through to the
    // next source.
    if (this.CheckLicenseFile(hobfwqjr) == 1)
      return (Stream) new FileStream(hobfwqjr, FileMode.Open, FileAccess.Read, FileShare.Read);
    string hobfwqjs = this.hobfwqjs;
    if (!string.IsNullOrEmpty(hobfwqjs))
    {
      string environmentVariable = Environment.GetEnvironmentVariable(hobfwqjs);
      // The variable may hold either a file path or the license text itself.
      int fileState = this.CheckLicenseFile(environmentVariable);
      if (fileState == 1)
        return (Stream) new FileStream(environmentVariable, FileMode.Open, FileAccess.Read, FileShare.Read);
      // The value is used as text only when no such file exists and a recognizer accepts it; a
      // rejected file (-1) is never read as text.
      if (fileState == 0 && vnydakun.IsLicenseText(environmentVariable))
        return (Stream) new MemoryStream(Encoding.UTF8.GetBytes(environmentVariable));
    }
    AppDomainSetup setupInformation = AppDomain.CurrentDomain.SetupInformation;
    if (setupInformation != null && this.CheckLicenseFile(setupInformation.LicenseFile) == 1)
      return (Stream) new FileStream(setupInformation.LicenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);
    // Directories are searched in this order: the configured directories, the assembly's directory
    // as reported by a type-resolution service, then the module's directory.
    List<string> stringList = new List<string>();
    if (this.hobfwqjq != null)
      stringList.AddRange((IEnumerable<string>) this.hobfwqjq);
    if (context != null)
    {
      // The object returned by vgdfxvmk is used only when it is an ITypeResolutionService;
      // otherwise no directory is added.
      if (context.vgdfxvmk(typeof (ITypeResolutionService)) is ITypeResolutionService typeResolutionService)
      {
        string pathOfAssembly = typeResolutionService.GetPathOfAssembly(type.Assembly.GetName());
        if (pathOfAssembly != null && pathOfAssembly.Length > 0)
          stringList.Add(Path.GetDirectoryName(pathOfAssembly));
      }
    }
    // Null or empty directory names are skipped so that Path.Combine below never gets a blank
    // base.
    string fullyQualifiedName = type.Module.FullyQualifiedName;
    if (fullyQualifiedName != null)
    {
      string directoryName = Path.GetDirectoryName(fullyQualifiedName);
      if (directoryName != null && directoryName.Length > 0)
        stringList.Add(directoryName);
    }
    Exception inner = (Exception) null;
    string name = type.Assembly.GetName().Name;
    foreach (string path1 in stringList)
    {
      try
      {
        // Each candidate is the directory joined with the assembly's simple name, plus each of
        // three suffixes in turn.
        string str = Path.Combine(path1, name);
        string[] strArray = new string[3]
        {
          vnydalay.kaikkoud("\uE434\uE435\uE43C\uE432\uE431\uE438\uE473\uE473\uE430\uE45D\uE452\uE458", 61043),
          vnydalay.kaikkoud("\uE434\uE435\uE43C\uE432\uE431\uE438\uE473\uE473\uE470\uE456\uE45E\uE452", 61046),
          vnydalay.kaikkoud("\uE432\uE456\uE455\uE438\uE43E\uE434", 63499)
        };
        int index = 0;
        while (index < strArray.Length)
        {
          string path = str + strArray[index];
          if (this.CheckLicenseFile(path) == 1)
            return (Stream) new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
          ++index;
        }
      }
      catch (Exception ex)
      {
        // An error in one directory is remembered and the search moves on; only the last error
        // becomes the inner exception.
        inner = ex;
      }
    }
    // Thrown when no source yields an accepted file; the read loops rethrow it without retrying.
    throw new FileNotFoundException(vnydalay.kaikkoud("\uE438\uE45E\uE452\uE45E\uE45B\uE43C\uE434\uE456\uE434\uE471\uE45E\uE461\uE45E\uE470\uE473\uE459\uE43D\uE452\uE43D\uE465\uE45E\uE458\uE458\uE456\uE455\uE456\uE452\uE45F\uE45A\uE45D", 61597), inner);
  }

  /// <summary>
  /// Returns true when any of three recognizers accepts the value; a null or empty value is never
  /// license text.
  /// </summary>
  private static bool IsLicenseText(string value)
  {
    if (string.IsNullOrEmpty(value))
      return false;
    return vnydaksj.xvvplbdq(value) || vnydakse.odkugint(value) || vnydaksf.tstqrylh(value);
  }

  /// <summary>
  /// Returns 0 for an empty or nonexistent path, -1 when uyfymtqy is false after the event, and 1
  /// otherwise. The event fires only for existing files, once per call.
  /// </summary>
  private int CheckLicenseFile(string path)
  {
    if (string.IsNullOrEmpty(path))
      return 0;
    if (!File.Exists(path))
      return 0;
    vnydakum e = new vnydakum(path);
    this.OnLicenseFileFound(e);
    if (!e.uyfymtqy)
      return -1;
    return 1;
  }

  /// <summary>
  /// Maps selected integer codes to fixed results computed with unchecked arithmetic; any code not
  /// listed takes the default branch.
  /// </summary>
  internal static int mdskmmxz(int value)
  {
    switch (value)
    {
      case 91:
        return unchecked (-~(-361225861 - -361225915));

      case 95:
        return 3840 >> 5 >> 3;

      case 97:
        return unchecked (149574005 - 149570357) >> 6;

      case 100:
        return unchecked (-(~316973118 ^ -316973062));

      case 104:
        return unchecked (~-(-1203508813) + 557843755 - -645664999);

      case 98:
        return unchecked (-~(-4160 >> 6));

      case 103:
        return ~unchecked (-(~(119460629 - -532094008) - -651554584));

      case 101:
        return ~1213502367 >> 5 ^ 37921956;

      case 107:
        return ~unchecked (~102690052 - -102690114);

      case 114:
        return unchecked (-~(222582304 - 120509621) - 102072710);

      case 115:
        return unchecked (-(841813220)) >> 1 ^ -420906606;

      case 109:
        return ~unchecked (-((-985389180 >> 2) + 246347325));

      case 108:
        return unchecked (~-(42844196) - -572000065 + -614844283);

      case 113:
        return unchecked (-102365174 + 102365006) >> 3;

      default:
        return unchecked ((2028965520 >> 4) - 126810377) >> 5;
    }
  }
}
