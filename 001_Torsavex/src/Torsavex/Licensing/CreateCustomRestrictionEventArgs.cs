using System;

namespace Torsavex.Licensing;

/// <summary>
/// Provides information about the name of a new custom restriction, and it's result.
/// </summary>
internal class CreateCustomRestrictionEventArgs : EventArgs
{
    private readonly string _restrictionName;
    /// <summary>
    /// This stays null until a handler assigns it. Null afterwards means no handler supplied a
    /// restriction for this name.
    /// </summary>
    private Restriction? _restriction;

    /// <summary>
    /// Gets the name of the new restriction.
    /// </summary>
    /// <value>The name of the new restriction.</value>
    public string RestrictionName => _restrictionName;

    /// <summary>
    /// Gets or sets the new restriction.
    /// </summary>
    /// <value>The new restriction.</value>
    public Restriction? Restriction
    {
        get => _restriction;

        set => _restriction = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateCustomRestrictionEventArgs"/> class with
    /// the the specified restriction name.
    /// </summary>
    /// <param name="restrictionName">The restriction name to set.</param>
    public CreateCustomRestrictionEventArgs(string restrictionName)
    {
        // A handler receives the name and can match on it, so it must never be null. The check
        // throws before any handler sees the instance.
        if (restrictionName is null)
        {
            throw new ArgumentNullException(nameof(restrictionName));
        }

        _restrictionName = restrictionName;
    }
}
