using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

// <summary>
// Represents a command line. Parses and stores parameters.
// </summary>
internal sealed class CommandLineParser : NameObjectCollectionBase {
    // <summary>
    // Occurs when an invalid parameter is found while parsing.
    // </summary>
    public event ErrorEventHandler Error;

    // <summary>
    // Gets the list of invalid parameters found while parsing.
    // </summary>
    public List<string> InvalidParameters {
        get { return _invalidParameterList; }
    }

    // <summary>
    // Gets a value indicating whether invalid and unknown parameters are collected instead of stopping the parse.
    // </summary>
    public bool IgnoreInvalid {
        get { return (_fileMode & 8) == 8; }
    }

    // <summary>
    // Gets a value indicating whether parameter names may be abbreviated.
    // </summary>
    public bool AllowAbbreviations {
        get { return (_fileMode & 1) == 1; }
    }

    // <summary>
    // Gets a value indicating whether parameter names are matched without regard to case.
    // </summary>
    public bool IgnoreCase {
        get { return (_fileMode & 4) == 4; }
    }

    // <summary>
    // Gets a value indicating whether one character names may be combined in a single argument.
    // </summary>
    public bool AllowCombinedSwitches {
        get { return (_fileMode & 2) == 2; }
    }

    // <summary>
    // Sets the parameter name pattern in regex syntax.
    // </summary>
    public string NamePattern {
        set {
            if (value == null) throw new ArgumentNullException();
            if (value.Length == 0) throw new ArgumentException("Name pattern cannot be an empty string.");
            if (_namePattern != value) {
                _namePattern = value;
                _namePatternRegex = new Regex(string.Format(CultureInfo.InvariantCulture, @"^{0}$", _namePattern), RegexOptions.Compiled);
            }
        }
    }

    // <summary>
    // Gets the defined parameters.
    // </summary>
    public XmlConfigParameterMaster Parameters {
        get { return _rootedParameters; }
    }

    // <summary>
    // Gets the command-line parameter with the given name.
    // </summary>
    // <param name="key">Name of parameter.</param>
    // <returns>Command-line parameter.</returns>
    public object this[string key] {
        get { return BaseGet(key); }
        set { BaseSet(key, value); }
    }

    private static readonly Regex _optionPatternRegex = new Regex(@"(?<=\[)(?!-|\/|--)[^]]*?(?=\])", RegexOptions.Compiled);
    private static Regex _paramPatternRegex = new Regex(@"^((?<prefix>[-\/]{1,2})(?<original>(?<name>[^:=]*))(?:[:=](?<value>.*))?)|(?:(?<value>.+))$", RegexOptions.Compiled);

    private static int _defaultMode = 1;

    private string _namePattern;
    private Regex _namePatternRegex;
    private XmlConfigParameterMaster _rootedParameters;
    private int _fileMode;
    private List<string> _invalidParameterList;

    // <summary>
    // Creates an instance of a command line with the default flags.
    // </summary>
    public CommandLineParser() : this(_defaultMode) { }

    // <summary>
    // Creates an instance of a command line with the given flags.
    // </summary>
    // <param name="fileMode">The flags which determine how parameters are parsed.</param>
    public CommandLineParser(int fileMode)
        : this(fileMode, new string[0]) {
        _fileMode = fileMode;

        // Set property default values.
        NamePattern = @"[-|\/|-](?<name>[\w|\?|#]+)(?::(?<value>.+$))?";

    }

    // <summary>
    // Creates an instance of a command line with the given flags and parameter names.
    // </summary>
    // <param name="fileMode">The flags which determine how parameters are parsed.</param>
    // <param name="parameterNames">The names of the parameters to define.</param>
    public CommandLineParser(int fileMode, params string[] parameterNames)
    {
        _fileMode = fileMode;

        NamePattern = @"[-|\/|-](?<name>[\w|\?|#]+)(?::(?<value>.+$))?";

        IEqualityComparer<string> equalityComparer = !IgnoreCase
                  ? EqualityComparer<string>.Default
                  : (IEqualityComparer<string>)new IgnoreCaseComparer();

        _invalidParameterList = new List<string>();
        _rootedParameters = new XmlConfigParameterMaster(equalityComparer);

        foreach (var parameterName in parameterNames)
        {
            var match = _namePatternRegex.Match(parameterName);
            var pattern = ParameterPattern.ByName(match.Success ? match.Groups["name"].Value : parameterName);

            // Attempt to find our parameter, if not then add it.
            if (!_rootedParameters.Contains(pattern.Name)) {
                _rootedParameters.Add(pattern);
            } else {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "The option '{0}' is already present in the collection.", pattern.Name));
            }
        }
    }

    // <summary>
    // Determine if a given parameter exists in the collection.
    // </summary>
    // <param name="key">The name of the parameter.</param>
    // <returns>Returns true if the parameter is found, false otherwise.</returns>
    public bool ContainsKey(string key)
    {
        return BaseGet(key) != null;
    }

    // <summary>
    // Parses an array of arguments into this instance.
    // </summary>
    // <param name="args">The array of arguments to parse.</param>
    // <returns>Returns true on successful parse, false on failure.</returns>
    public bool Parse(string[] args)
    { 
        var argsList = new List<string>(args);

        while (argsList.Count > 0) {
            // End of options; stop processing the arg list
            if (argsList[0] == ("--")) {
                break;
            }

            ParameterProperties parameterProperties;
            int parseResult = FindParameter(argsList, out parameterProperties);

            if (parseResult == 0) {
                // Parameters should be a list, append to any current list if it exists
                if (parameterProperties.Pattern.IsMultiple) {
                    var list = this[parameterProperties.Pattern.Name] as ArrayList;

                    if (list == null) {
                        list = new ArrayList();
                        this[parameterProperties.Pattern.Name] = list;
                    }

                    list.Add(parameterProperties.Argument);
                }
                // It's a nested parameter, store it under its key.
                else if (parameterProperties.Pattern.IsNestedParameter) {
                    var nestedList = this [parameterProperties.Pattern.Name] as OrderedDictionary;

                    if (nestedList == null) {
                        nestedList = new OrderedDictionary();
                        this[parameterProperties.Pattern.Name] = nestedList;
                    }

                    var nestedListKey = parameterProperties.NestedName ?? string.Empty;

                    nestedList[nestedListKey] = parameterProperties.Argument;
                }
                // Check that the parameter is not already in this instance.  If its not, then add it.
                else if (this[parameterProperties.Pattern.Name] == null) {
                    this[parameterProperties.Pattern.Name] = parameterProperties.Argument;
                } else if (parameterProperties.Pattern.IsSwitch) {
                    // If it's a switch, it counts.
                    this[parameterProperties.Pattern.Name] = (int)this[parameterProperties.Pattern.Name] + (int)parameterProperties.Argument;
                } else {
                    // A regular key-value pair parameter; the last value wins
                    this[parameterProperties.Pattern.Name] = parameterProperties.Argument;
                }
            } else if (parseResult == 1) {
                return false;
            }
        }

        return true;
    }

    // <summary>
    // Defines the given parameter names and parses a list of arguments into this instance.
    // </summary>
    // <param name="args">The array of arguments to parse.</param>
    // <param name="namePatterns">The names of the parameters to define.</param>
    // <returns>Returns true on successful parse, false on failure.</returns>
    public bool Parse(string[] args, params string[] namePatterns)
    {
        IEqualityComparer<string> equalityComparer = !IgnoreCase
                  ? EqualityComparer<string>.Default
                  : (IEqualityComparer<string>)new IgnoreCaseComparer();

        _rootedParameters = new XmlConfigParameterMaster(equalityComparer);
        _invalidParameterList = new List<string>();

        foreach (var namePattern in namePatterns)
        {
            var match = _namePatternRegex.Match(namePattern);
            var pattern = ParameterPattern.ByName(match.Success ? match.Groups["name"].Value : namePattern);

            // Attempt to find our parameter, if not then add it.
            if (!_rootedParameters.Contains(pattern.Name)) {
                _rootedParameters.Add(pattern);
            }
        }

        return Parse(args);
    }

    // <summary>
    // Performs the actual parameter parsing.
    // </summary>
    // <param name="parameters">The list of remaining arguments to parse at this point in the process.</param>
    // <param name="parameterProperties">A data structure containing all data associated with a parameter.</param>
    // <returns>Returns 0 if the parameter parsed successfully, 1 if there was an error which prevents continued processing, or 2 if the parameter was an invalid parameter that was ignored.</returns>
    private int FindParameter(List<string> parameters, out ParameterProperties parameterProperties)
    {
        parameterProperties = new ParameterProperties();

        var leftOverString = string.Empty;
        var parameterName = string.Empty;
        var paramValueString = string.Empty;
        var currentParameter = parameters[0];
        parameterProperties.Text = currentParameter;
        parameters.RemoveAt(0);

        Match paramNameMatch = _paramPatternRegex.Match(currentParameter);

        if (!paramNameMatch.Success) {
            // Invalid parameter-like entry.
            if (IgnoreInvalid) {
                _invalidParameterList.Add(currentParameter);
                return 2;
            }

            CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture, "Invalid parameter specification '{0}'", currentParameter), null);
            return 1;
        }

        string preference = paramNameMatch.Groups["prefix"].Value;
        parameterName = paramNameMatch.Groups["name"].Value;
        paramValueString = paramNameMatch.Groups["value"].Value;
        var parameterNameMatch = _optionPatternRegex.Match(parameterName);

        if (preference == "?") {
            if (parameterNameMatch.Success) {
                parameterName = parameterNameMatch.Groups["name"].Value;
                paramValueString = parameterNameMatch.Groups["value"].Value;
            }
        }

        Regex nameRegex = new Regex(_namePattern, IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);

        if (preference == "--" && AllowCombinedSwitches) {
            // Split off the first character; the rest is parsed as the next parameter.
            var tempParameterProperties = nameRegex.Match(parameterName);

            if (tempParameterProperties.Success) {
                var preferenceToUse = tempParameterProperties.Groups["pref"].Value;
                var propertyWithoutPreference = tempParameterProperties.Groups["name"].Value;

                if (propertyWithoutPreference.Length > 1) {
                    leftOverString = preferenceToUse + propertyWithoutPreference.Substring(1);
                }

                parameterName = preferenceToUse + propertyWithoutPreference.Substring(0, 1);
            } else if (parameterName.Length > 0) {
                leftOverString = parameterName.Substring(1);
                parameterName = parameterName.Substring(0, 1);
            }
        } else if (AllowAbbreviations) {
            // The name may be abbreviated.  Search the defined parameters for a unique full name.
            List<string> matches = _rootedParameters.FindMatches(parameterName, IgnoreCase);

            if (matches.Count > 1) {
                if (!matches.Contains(parameterName)) {
                    if (IgnoreInvalid) {
                        _invalidParameterList.Add(currentParameter);
                    }

                    CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture, "'{0}' is an ambiguous parameter.  Could be '{1}'.", parameterName, TernaryConjuctionString(matches)), null);
                    return 1;
                }
            }

            if (matches.Count == 1) {
                // Use the full name if this is not an exact match
                var caseMatch = matches[0];
                if (string.Compare(parameterName, caseMatch, IgnoreCase, CultureInfo.InvariantCulture) != 0) {
                    parameterName = caseMatch;
                }
            }
        }

        Match negatedMatch = nameRegex.Match(parameterName);
        ParameterPattern pattern = _rootedParameters[parameterName];

        if (pattern == null && negatedMatch.Success) {
            ParameterPattern flagPattern = _rootedParameters[negatedMatch.Groups["name"].Value];

            if (flagPattern != null && flagPattern.IsSwitch) {
                pattern = flagPattern;
            }
        }

        parameterProperties.Pattern = pattern;

        // If our pattern is still null, then this is an unknown parameter
        if (pattern == null) {
            if (IgnoreInvalid) {
                _invalidParameterList.Add(currentParameter);
                return 2;
            }

            CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture, "Unknown parameter '{0}'", currentParameter), pattern);
            return 1;
        }

        if (!pattern.TakesValue) {
            // Don't allow a value such as /<parameter name>:value for switches
            if (paramValueString.Length > 0) {
                if (IgnoreInvalid) {
                    _invalidParameterList.Add(currentParameter);
                }

                CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' does not take an argument", currentParameter), pattern);
                return 1;
            }
            parameterProperties.Argument = !pattern.IsSwitch && nameRegex.IsMatch(parameterName) ? 0 : 1;
            if (AllowCombinedSwitches && leftOverString.Length > 0) {
                parameters.Insert(0, preference + leftOverString);
            }
        } else {
            // The argument is the rest of a combined name, the value after ':' or the next argument in the list
            var argumentString = leftOverString.Length > 0 ? leftOverString : paramValueString;

            if (argumentString.Length == 0 && parameters.Count > 0) {
                var nextParameter = parameters[0];
                Match nextParameterMatch = _namePatternRegex.Match(nextParameter);

                if (!nextParameterMatch.Success) {
                    preference = string.Empty;
                    argumentString = nextParameter;
                    parameters.RemoveAt(0);
                }
            }

            if (argumentString.Length == 0) {
                if (!pattern.RequiresValue) {
                    if (pattern.IsSwitch) {
                        parameterProperties.Argument = !negatedMatch.Success;
                    } else {
                        parameterProperties.Argument = pattern.DefaultValue;
                    }

                    return 0;
                }

                CreateErrorEventArgs(String.Format(CultureInfo.InvariantCulture, "No argument given to parameter: '{0}'", currentParameter), pattern);
                return 1;
            }

            if (pattern.IsSwitch && negatedMatch.Success) {
                parameterProperties.Argument = false;
                return 0;
            }

            var valuePattern = string.Concat(pattern.IsNestedParameter ? @"(?:(?<nested>[^:=]+)[:=])?(?<value>[-+]?\d+)" : @"(?<value>.{1,})", !pattern.RequiresValue ? @"(?:[:=].+)?$" : string.Empty);

            if (pattern.ValueType == 0) {
                var stringMatch = new Regex(string.Concat(@"^\s*", valuePattern.Replace(@"(?<value>.{1,})", @"(?<value>.+)"), @"$")).Match(argumentString);

                if (stringMatch.Success) {
                    parameterProperties.NestedName = stringMatch.Groups["nested"].Value;
                    parameterProperties.Argument = stringMatch.Groups["value"].Success
                        ? pattern.ConvertValue(stringMatch.Groups["value"].Value)
                        : pattern.DefaultValue;
                } else {
                    if (IgnoreInvalid) {
                        _invalidParameterList.Add(currentParameter);
                    }

                    CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture,
                        "Parameter argument '{0}' is not recognized by command-line pattern {1}.", argumentString, parameterName), pattern);
                    return 1;
                }
            } else if (pattern.ValueType == 1) {
                var integerMatch = new Regex(string.Concat(@"^\s*", valuePattern.Replace(@"(?<value>.{1,})", @"(?:(?<value>[-+]?\d+)|(?<zero>[-+]))"), @"(?<leftover>.*)$")).Match(argumentString);

                if (integerMatch.Success) {
                    parameterProperties.NestedName = integerMatch.Groups["nested"].Value;
                    parameterProperties.Argument = integerMatch.Groups["value"].Success
                        ? pattern.ConvertValue(integerMatch.Groups["value"].Value)
                        : (integerMatch.Groups["zero"].Success ? (object)0 : pattern.DefaultValue);
                    leftOverString = integerMatch.Groups["leftover"].Value;
                    if (leftOverString.Length > 0) {
                        parameters.Insert(0, preference + leftOverString);
                    }
                } else {
                    if (leftOverString.Length > 0) {
                        parameters.Insert(0, preference + leftOverString);
                    }

                    if (IgnoreInvalid) {
                        _invalidParameterList.Add(currentParameter);
                    }

                    CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture,
                        "Parameter argument '{0}' for '{1}' is not a valid {2}.", argumentString, parameterName, pattern.IsNestedParameter ? "integer map" : "integer"), pattern);
                    return 1;
                }
            } else if (pattern.ValueType == 2) {
                var numberMatch = new Regex(string.Concat(@"^\s*", valuePattern.Replace(@"(?<value>.{1,})", @"(?:(?<value>[-+]?\d+(?:\.\d+)?)|(?<zero>[-+]))"), @"(?<leftover>.*)$")).Match(argumentString);

                if (numberMatch.Success) {
                    parameterProperties.NestedName = numberMatch.Groups["nested"].Value;
                    parameterProperties.Argument = numberMatch.Groups["value"].Success
                        ? pattern.ConvertValue(numberMatch.Groups["value"].Value)
                        : (numberMatch.Groups["zero"].Success ? (object)0d : pattern.DefaultValue);
                    leftOverString = numberMatch.Groups["leftover"].Value;
                    if (leftOverString.Length > 0) {
                        parameters.Insert(0, preference + leftOverString);
                    }
                } else {
                    if (leftOverString.Length > 0) {
                        parameters.Insert(0, preference + leftOverString);
                    }

                    if (IgnoreInvalid) {
                        _invalidParameterList.Add(currentParameter);
                    }

                    CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture,
                        "Parameter argument '{0}' for '{1}' is not a valid {2}.", argumentString, parameterName, pattern.IsNestedParameter ? "number map" : "number"), pattern);
                    return 1;
                }
            }

            // Nested parameters need a key
            if (pattern.IsNestedParameter) {
                if (string.IsNullOrEmpty(parameterProperties.NestedName)) {
                    if (IgnoreInvalid) {
                        _invalidParameterList.Add(currentParameter);
                        _invalidParameterList.Add(argumentString);
                    }

                    CreateErrorEventArgs(string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' requires a key.", currentParameter), pattern);
                    return 1;
                }
            }

            parameterProperties.Text = string.Concat(parameterProperties.Text, " ", argumentString);
        }

        return 0;
    }

    // <summary>
    // Raises the 'Error' event when an invalid parameter is found.
    // </summary>
    // <param name="e">Event information in an 'ErrorEventArgs' instance.</param>
    protected void OnError(ErrorEventArgs e)
    {
        if (Error != null)
        {
            Error(this, e);
        }
    }

    private void CreateErrorEventArgs(string message, ParameterPattern parameterPattern)
    {
        var e = new ErrorEventArgs(message, parameterPattern);
        OnError(e);
    }

    internal static string TernaryConjuctionString(IEnumerable<string> conjunctMatches)
    {
        var enumerator = conjunctMatches.GetEnumerator();

        var builder = new StringBuilder("the parameters ");

        if (enumerator.MoveNext()) {
            builder.AppendFormat("'{0}'", enumerator.Current);

            while (enumerator.MoveNext()) {
                builder.AppendFormat(", '{0}'", enumerator.Current);
            }
        }

        builder.Append(" and ");

        return builder.ToString();
    }

    private sealed class ParameterProperties {
        public ParameterPattern Pattern;
        public string Text;
        public string NestedName;
        public object Argument;
    }

    private sealed class IgnoreCaseComparer : IEqualityComparer<string> {
        public bool Equals(string x, string y)
        {
            return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(string obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }
    }
}
