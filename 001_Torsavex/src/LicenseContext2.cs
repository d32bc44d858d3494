using System;
using Torsavex.Licensing;

/// <summary>
/// Environment License Context
/// </summary>
internal sealed class LicenseContext2 : TorsavexLicenseContext
{
    /// <summary>
    /// Name of the context
    /// </summary>
    /// <value>
    /// The name of the context
    /// </value>
    public override string ContextName
    {
        get
        {
            // This fixed name identifies the context, so changing it changes the name this context
            // is known by.
            return "Environment";
        }
    }
}
