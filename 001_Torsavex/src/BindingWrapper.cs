using System;

/// <summary>
/// Wraps the key parameters that a binding is resolved from
/// </summary>
internal sealed class BindingWrapper : BindingBase
{
    private KeyParameters keyParameters;
    private KeyParameters alternateKeyParameters;
    private KeyParameters optionalKeyParameters;

    /// <summary>
    /// Constructor for BindingWrapper without optional key parameters
    /// </summary>
    /// <param name="keyParameters">Key parameters, required</param>
    /// <param name="alternateKeyParameters">Alternate key parameters, required</param>
    public BindingWrapper(KeyParameters keyParameters, KeyParameters alternateKeyParameters)
        : this(keyParameters, alternateKeyParameters, null)
    { }

    /// <summary>
    /// Constructor for BindingWrapper
    /// </summary>
    /// <param name="keyParameters">Key parameters, required</param>
    /// <param name="alternateKeyParameters">Alternate key parameters, required</param>
    /// <param name="optionalKeyParameters">Optional key parameters, may be null</param>
    /// <exception cref="ArgumentNullException">
    /// If the key parameters or the alternate key parameters are missing.
    /// </exception>
    public BindingWrapper(KeyParameters keyParameters, KeyParameters alternateKeyParameters, KeyParameters optionalKeyParameters)
    {
        if (keyParameters == null)
        {
            throw new ArgumentNullException(MessageResolver.GetString("", 61206));
        }
        if (alternateKeyParameters == null)
        {
            throw new ArgumentNullException(MessageResolver.GetString("", 60908));
        }

        this.keyParameters = keyParameters;
        this.alternateKeyParameters = alternateKeyParameters;
        this.optionalKeyParameters = optionalKeyParameters;
    }

    /// <summary>
    /// Resolves the binding source through the call dispatcher
    /// </summary>
    /// <returns>The resolved binding source</returns>
    public override BindingSource Resolve()
    {
        string name = "\uE73F";
        var arguments = new object[] { this };
        return (BindingSource)CallDispatcher.Invoke(name, arguments);
    }
}
