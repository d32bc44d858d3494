/*
 * Finds, reads and parses license text for a type, caching the winning text in the usage context.
 * GetLicense and GetLicenseAsync try the context's saved key first, then ReadLicense or
 * ReadLicenseAsync, which retry OpenLicenseStream on IO errors. OpenLicenseStream walks a fixed
 * list of sources (embedded resource, configured file, environment variable, AppDomain license
 * file, then search directories), and each existing file is offered to LicenseFileFound handlers,
 * which may veto it. The text is parsed by a LicenseParser chosen for its content and given this
 * provider's signature provider and validator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal sealed class FileLicenseProvider : LicenseProviderBase, ILicenseProvider
{
  private ISignatureProvider? signatureProvider;
  private string?[]? searchPaths;
  private string? licenseFile;
  private string? environmentVariable;
  private ILicenseValidator? licenseValidator;
  private EventHandler<LicenseFileEventArgs>? licenseFileFound;
  /// <summary>
  /// Number of read attempts. ReadLicense takes Math.Max(RetryCount, 1), so zero or negative values
  /// still allow one attempt.
  /// </summary>
  private int retryCount = 5;
  /// <summary>
  /// Pause in milliseconds between failed attempts; zero or negative skips the pause entirely.
  /// </summary>
  private int retryDelay = 100;
  public string?[]? SearchPaths
  {
    get
    {
      return this.searchPaths;
    }
  }
  public string? LicenseFile
  {
    get
    {
      return this.licenseFile;
    }
  }
  public string? EnvironmentVariable
  {
    get
    {
      return this.environmentVariable;
    }
  }
  public int RetryCount
  {
    get
    {
      return this.retryCount;
    }
  }
  public int RetryDelay
  {
    get
    {
      return this.retryDelay;
    }
  }
  public ISignatureProvider? SignatureProvider
  {
    get
    {
      return this.signatureProvider;
    }
  }
  public ILicenseValidator? LicenseValidator
  {
    get
    {
      return this.licenseValidator;
    }
  }
  public FileLicenseProvider()
  {
  }
  /// <summary>
  /// A license that parses from the saved key is used as is, and only if that fails is the text
  /// read again. Whichever text produced a license is saved for the type, so later calls skip the
  /// search. Finding no source at all raises FileNotFoundException, which arrives wrapped as a
  /// LicensingException, so null is returned only when a parser yields no license.
  /// </summary>
  public ILicense? GetLicense(LicenseUsageContext context, Type type, object? instance)
  {
    ILicense? licenseInternal = (ILicense) null;
    try
    {
      string? licenseFile = context.GetSavedLicenseKey(type);
      if (licenseFile != null)
        licenseInternal = this.CreateLicense(licenseFile, context, type, instance);
      // A saved key that no longer parses into a license falls through to a fresh read, and the
      // new text then replaces it.
      if (licenseInternal == null)
      {
        licenseFile = this.ReadLicense(context, type);
        if (licenseFile != null)
          licenseInternal = this.CreateLicense(licenseFile, context, type, instance);
      }
      if (licenseInternal != null)
        context.SetSavedLicenseKey(type, licenseFile);
    }
    catch (Exception ex)
    {
      // LicensingException passes through untouched; anything else, including the not-found and
      // retry-exhausted errors, is wrapped with the type and instance.
      if ((object) ex is LicensingException)
        throw;
      else
        throw new LicensingException(type, instance, ex.Message, ex);
    }
    return licenseInternal;
  }
  /// <summary>
  /// Same order and caching as GetLicense, but the fallback read is awaited and can be cancelled;
  /// parsing itself runs synchronously.
  /// </summary>
  public async Task<ILicense?> GetLicenseAsync(LicenseUsageContext context, Type type, object? instance, CancellationToken cancellationToken = default (CancellationToken))
  {
    ILicense? licenseInternal = (ILicense) null;
    try
    {
      string? licenseFile = context.GetSavedLicenseKey(type);
      if (licenseFile != null)
        licenseInternal = this.CreateLicense(licenseFile, context, type, instance);
      if (licenseInternal == null)
      {
        licenseFile = await this.ReadLicenseAsync(context, type, cancellationToken);
        if (licenseFile != null)
          licenseInternal = this.CreateLicense(licenseFile, context, type, instance);
      }
      if (licenseInternal != null)
        context.SetSavedLicenseKey(type, licenseFile);
    }
    catch (Exception ex)
    {
      // A cancellation during the read is an OperationCanceledException, so it also reaches the
      // caller wrapped as a LicensingException.
      if ((object) ex is LicensingException)
        throw;
      else
        throw new LicensingException(type, instance, ex.Message, ex);
    }
    return licenseInternal;
  }
  protected ILicense? CreateLicense(string licenseText, LicenseUsageContext context, Type type, object? instance)
  {
    return this.CreateParser(licenseText).CreateLicense(licenseText, context, type, instance);
  }
  /// <summary>
  /// The handler is copied to a local first, so an unsubscribe on another thread between the check
  /// and the call cannot cause a null invocation.
  /// </summary>
  protected void OnLicenseFileFound(LicenseFileEventArgs eventArgs)
  {
    EventHandler<LicenseFileEventArgs>? handler = this.licenseFileFound;
    if (handler != null)
      handler.Invoke((object) this, eventArgs);
  }
  /// <summary>
  /// The parser kind is picked from the text itself, and it validates only through whatever
  /// signature provider and validator are set at this moment.
  /// </summary>
  private LicenseParser CreateParser(string licenseText)
  {
    LicenseParser parser = LicenseParser.Create(licenseText);
    parser.SignatureProvider = this.SignatureProvider;
    parser.LicenseValidator = this.LicenseValidator;
    return parser;
  }
  /// <summary>
  /// With the defaults of 5 attempts and 100 ms, up to five opens are tried with a sleep after each
  /// of the first four failures, about 400 ms in all, before an AggregateException carrying all
  /// five IOExceptions is thrown.
  /// </summary>
  private string? ReadLicense(LicenseUsageContext context, Type type)
  {
    List<Exception> exceptionList = new List<Exception>();
    int attempts = Math.Max(this.RetryCount, 1);
    int attempt = 0;
    while (attempt < attempts)
    {
      try
      {
        using (Stream licenseStream = this.OpenLicenseStream(context, type))
          return new StreamReader(licenseStream).ReadToEnd();
      }
      catch (FileNotFoundException)
      {
        // FileNotFoundException derives from IOException, so it must be caught first; rethrowing
        // it means a missing license is reported at once instead of retried.
        throw;
      }
      catch (IOException ex)
      {
        exceptionList.Add((Exception) ex);
        int delay = this.RetryDelay;
        if (attempt < attempts - 1 && delay > 0)
          Thread.Sleep(delay);
      }
      ++attempt;
    }
    throw new AggregateException(string.Format(EncryptedStrings.Get("", 59341), (object) attempts), (IEnumerable<Exception>) exceptionList);
  }
  private async Task<string?> ReadLicenseAsync(LicenseUsageContext context, Type type, CancellationToken cancellationToken)
  {
    List<Exception> exceptionList = new List<Exception>();
    int attempts = Math.Max(this.RetryCount, 1);
    int attempt = 0;
    while (attempt < attempts)
    {
      IOException ioEx;
      try
      {
        using (Stream licenseStream = this.OpenLicenseStream(context, type))
          return await new StreamReader(licenseStream).ReadToEndAsync();
      }
      catch (FileNotFoundException)
      {
        throw;
      }
      catch (IOException ex)
      {
        ioEx = ex;
      }
      exceptionList.Add((Exception) ioEx);
      int delay = this.RetryDelay;
      if (attempt < attempts - 1 && delay > 0)
        await Task.Delay(delay, cancellationToken);
      // Cancellation is checked after every failed attempt, so it also takes effect after the last
      // one, where no delay runs.
      cancellationToken.ThrowIfCancellationRequested();
      ++attempt;
    }
    throw new AggregateException(string.Format(EncryptedStrings.Get("", 59879), (object) attempts), (IEnumerable<Exception>) exceptionList);
  }
  /// <summary>
  /// Sources are tried in a fixed order, and the first hit wins, so an embedded resource named
  /// after the type's full name plus the same suffix as the first search extension overrides every
  /// file on disk.
  /// </summary>
  private Stream? OpenLicenseStream(LicenseUsageContext context, Type type)
  {
    Stream? manifestResourceStream = type.Assembly.GetManifestResourceStream(type.FullName + EncryptedStrings.Get("", 59736));
    if (manifestResourceStream != null)
      return manifestResourceStream;
    string? licenseFile = this.LicenseFile;
    // CheckLicenseFile returns 1 for an existing file not vetoed, 0 for an empty name or missing
    // file, and -1 when a handler cancelled it.
    if (this.CheckLicenseFile(licenseFile) == 1)
      return (Stream) new FileStream(licenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);
    string? envvar = this.EnvironmentVariable;
    if (!string.IsNullOrEmpty(envvar))
    {
      string? environmentVariable = Environment.GetEnvironmentVariable(envvar);
      int fileState = this.CheckLicenseFile(environmentVariable);
      if (fileState == 1)
        return (Stream) new FileStream(environmentVariable, FileMode.Open, FileAccess.Read, FileShare.Read);
      // The variable's value is read as license text only when it names no existing file; a file
      // vetoed by a handler (-1) is not read as text.
      if (fileState == 0 && FileLicenseProvider.IsLicenseContent(environmentVariable))
        return (Stream) new MemoryStream(Encoding.UTF8.GetBytes(environmentVariable));
    }
    AppDomainSetup setupInformation = AppDomain.CurrentDomain.SetupInformation;
    if (setupInformation != null && this.CheckLicenseFile(setupInformation.LicenseFile) == 1)
      return (Stream) new FileStream(setupInformation.LicenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);
    // Search directories come in order: configured SearchPaths, then the assembly's directory from
    // a design-time ITypeResolutionService if the context offers one, then the directory of the
    // type's module.
    List<string> paths = new List<string>();
    if (this.SearchPaths != null)
      paths.AddRange((IEnumerable<string>) this.SearchPaths);
    if (context != null)
    {
      ITypeResolutionService service = (ITypeResolutionService) context.GetService(typeof (ITypeResolutionService));
      if (service != null)
      {
        string pathOfAssembly = service.GetPathOfAssembly(type.Assembly.GetName());
        if (pathOfAssembly != null && pathOfAssembly.Length > 0)
          paths.Add(Path.GetDirectoryName(pathOfAssembly));
      }
    }
    string fullyQualifiedName = type.Module.FullyQualifiedName;
    if (fullyQualifiedName != null)
    {
      string? directoryName = Path.GetDirectoryName(fullyQualifiedName);
      if (directoryName != null && directoryName.Length > 0)
        paths.Add(directoryName);
    }
    Exception? exception = (Exception) null;
    string name = type.Assembly.GetName().Name;
    // An error in one directory does not stop the search; only the last such error is kept, as the
    // inner exception of the final FileNotFoundException.
    foreach (string path in paths)
    {
      try
      {
        // For a directory C:\app and an assembly named Foo, the candidates are C:\app\Foo plus
        // each of the three extensions, tried in order.
        string basePath = Path.Combine(path, name);
        string[] extensions = new string[3]
        {
          EncryptedStrings.Get("", 59736),
          EncryptedStrings.Get("", 63316),
          EncryptedStrings.Get("", 60433)
        };
        for (int index = 0; index < extensions.Length; ++index)
        {
          string candidate = basePath + extensions[index];
          if (this.CheckLicenseFile(candidate) == 1)
            return (Stream) new FileStream(candidate, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
      }
      catch (Exception ex)
      {
        exception = ex;
      }
    }
    throw new FileNotFoundException(EncryptedStrings.Get("", 57734), exception);
  }
  /// <summary>
  /// Empty input is never license text; otherwise the text counts if the parser accepts it or it
  /// matches the signed-license or license-key format.
  /// </summary>
  private static bool IsLicenseContent(string? value)
  {
    if (string.IsNullOrEmpty(value))
      return false;
    if (LicenseParser.CanParse(value))
      return true;
    return SignedLicenseFormat.IsMatch(value) || LicenseKeyFormat.IsMatch(value);
  }
  /// <summary>
  /// Each existing file is announced to LicenseFileFound handlers, whose Cancel flag turns the
  /// result into -1.
  /// </summary>
  private int CheckLicenseFile(string? fileName)
  {
    if (string.IsNullOrEmpty(fileName))
      return 0;
    if (!File.Exists(fileName))
      return 0;
    LicenseFileEventArgs eventArgs = new LicenseFileEventArgs(fileName);
    this.OnLicenseFileFound(eventArgs);
    if (eventArgs.Cancel)
      return -1;
    return 1;
  }
}
