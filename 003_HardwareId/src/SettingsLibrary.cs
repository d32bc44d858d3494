/*
 * Event-argument types that each carry a SettingsProperty, one of them also with a message text,
 * plus NamedPaths, which pairs a name with a list of path strings.
 */
using System;
using System.Collections.Generic;

internal sealed class PropertyMessageEventArgs : EventArgs
{
    private string message;
    private SettingsProperty property;

    public string Message { get { return message; } }

    /// <summary>
    /// Both arguments are stored as given, with no null check.
    /// </summary>
    public PropertyMessageEventArgs(string message, SettingsProperty property)
    {
        this.message = message;
        this.property = property;
    }
}

internal sealed class PropertyEventArgs : EventArgs
{
    private SettingsProperty property;

    public SettingsProperty Property { get { return property; } }

    public PropertyEventArgs(SettingsProperty property)
    {
        this.property = property;
    }
}

/// <summary>
/// Holds a name together with a list of paths.
/// </summary>
internal sealed class NamedPaths
{
    private string _name;
    private List<string> _paths;

    public string Name { set { _name = value; } }

    /// <summary>
    /// The getter returns the stored list object itself, so a caller's changes to it show here; the
    /// setter accepts null.
    /// </summary>
    public List<string> Paths { get { return _paths; } set { _paths = value; } }

    public NamedPaths(string name, List<string> paths)
    {
        Name = name;
        Paths = paths;
    }
}
