using System;
using System.ComponentModel;

namespace HardwareId
{
  /// <summary>
  /// License provider that resolves keys from the licensing context or from the licensed assembly.
  /// </summary>
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class AssemblyKeyLicenseProvider : xcjfowdq
  {
    /// <summary>
    /// Initializes a new instance of <see cref="AssemblyKeyLicenseProvider"/> class.
    /// </summary>
    public AssemblyKeyLicenseProvider() { }

    private xcjfowcq primaryOptions;

    /// <summary>
    /// Accesses the <see cref="PrimaryOptions"/> property-values.
    /// </summary>
    public xcjfowcq PrimaryOptions { get { return primaryOptions; } }

    private xcjfowcs secondaryOptions;

    /// <summary>
    /// Accesses the <see cref="SecondaryOptions"/> property-values.
    /// </summary>
    public xcjfowcs SecondaryOptions { get { return secondaryOptions; } }

    /// <inheritdoc/>
    public override xcjfowbz GetLicense(xcjfowcg context, Type type, object instance)
    {
      xcjfowbz license = null;

      try
      {
        string keyStr = context.vpuxkyne(type);

        if (keyStr != null)
          license = CreateLicense(keyStr, context, type, instance);

        if (license == null)
        {
          keyStr = ReadAssemblyKey(type, instance);

          if (keyStr != null)
            license = CreateLicense(keyStr, context, type, instance);
        }

        if (license != null)
          context.vpuxkynf(type, keyStr);
      }
      catch (Exception exc)
      {
        if (exc is xcjfowao)
          throw;

        throw new xcjfowao(type, instance, exc.Message, exc);
      }

      return license;
    }

    /// <summary>
    /// Gets a <see cref="xcjfowbz"/> instance for the given key.
    /// </summary>
    /// <param name="key">The key value.</param>
    /// <param name="context">Specifies context information. </param>
    /// <param name="type">Specifies the type. </param>
    /// <param name="instance">Specifies the instance. </param>
    /// <returns>A <see cref="xcjfowbz"/> instance.</returns>
    protected xcjfowbz CreateLicense(string key, xcjfowcg context, Type type, object instance)
    {
      return CreateKeyProvider(key).lajvnvva(key, context, type, instance);
    }

    /// <summary>
    /// Gets the assembly key value.
    /// </summary>
    /// <param name="type">The licensed-class type.</param>
    /// <param name="instance">The licensed-class instance.</param>
    /// <returns>The assembly key value.</returns>
    protected string GetAssemblyKey(Type type, object instance)
    {
      xcjfowdm hs = new xcjfowdm();

      return hs.pjobwivp(type.Assembly);
    }

    private string ReadAssemblyKey(Type type, object instance)
    {
      try
      {
        return GetAssemblyKey(type, instance);
      }
      catch (Exception exc)
      { throw new xcjfowao(xcjfowkc.mpsvpjxl("", 58999), exc); }
    }

    private xcjfowbk CreateKeyProvider(string key)
    {
      xcjfowbk provider = xcjfowbk.gkiusbui(key);

      provider.lmbdrevk = PrimaryOptions;
      provider.lmbdrevl = SecondaryOptions;
      return provider;
    }
  }
}
