namespace NConsoler
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// This is a class representation for parsing and encapsulating the console 
    /// arguments into a usable format.  After instantiation, you can easily 
    /// access the arguments by both index and by name.
    /// </summary>
    internal sealed class ArgumentParser : NameObjectCollectionBase
    {
        #region Constants
        /// <summary>
        /// The regex pattern to look form a key value pair argument.
        /// </summary>
        private static readonly Regex KeyValueExpression = new Regex(@"^[:-](?<Name>\w+[_\d\w]*)[:=]?(?<Value>.*$)", RegexOptions.Compiled);
        #endregion

        #region Readonly & Static Variables
        /// <summary>
        /// The regex pattern to be used for all arguments.
        /// </summary>
        private static Regex regex = null;

        /// <summary>
        /// The keys that can be used for arguments.
        /// </summary>
        private static int defaultKeySets;
        #endregion

        #region Variables
        /// <summary>
        /// The current Key Pattern.
        /// </summary>
        private string keyPattern;

        /// <summary>
        /// The key sets that the parser is allowing.
        /// </summary>
        private int keySets;

        /// <summary>
        /// Item's list of arguments.
        /// </summary>
        private List<string> indexedArguments;

        /// <summary>
        /// The keys within the arguments.
        /// </summary>
        private KeyCollection keys;
        #endregion

        #region Event
        /// <summary>
        /// Occurs when an invalid argument has been identified.
        /// </summary>
        public event InvalidArgumentHandler InvalidArgumentIdentified;
        #endregion
        #region Instantiation
        /// <summary>
        /// Initializes static members of the ArgumentParser class.
        /// </summary>
        static ArgumentParser()
        {
            defaultKeySets = 1;
            regex = new Regex(@"^[/:-]{1,2}", RegexOptions.Compiled);
        }

        /// <summary>
        /// Initializes a new instance of the ArgumentParser class.
        /// </summary>
        public ArgumentParser()
            : this(defaultKeySets)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArgumentParser class.
        /// </summary>
        /// <param name="initializingMask">The initialized parser's mask.</param>
        public ArgumentParser(int initializingMask)
            : this(initializingMask, new string[0])
        {
            this.keySets = initializingMask;
            this.KeyPattern = @"[-a-zA-Z0-9_]+";
        }

        /// <summary>
        /// Initializes a new instance of the ArgumentParser class.
        /// </summary>
        /// <param name="initializingMask">The initialized parser's mask.</param>
        /// <param name="args">The names of the keys to be registered.</param>
        public ArgumentParser(int initializingMask, params string[] args)
        {
            this.keySets = initializingMask;
            this.KeyPattern = @"[-a-zA-Z0-9_]+";

            IEqualityComparer<string> comparer = this.IgnoreCase == false ? EqualityComparer<string>.Default : new IgnoreCaseComparer();
            this.indexedArguments = new List<string>();
            this.keys = new KeyCollection(comparer);

            int index = 0;
            while (index < args.Length)
            {
                string arg = args[index];
                Match match = regex.Match(arg);
                Key key = new Key(match.Success ? match.Groups["Name"].Value : arg);

                if (this.keys.Contains(key.Name) == false)
                {
                    this.keys.Add(key);
                }
                else
                {
                    throw new ArgumentException(string.Format("Attempted to create a duplicate key with the name: {0}", key.Name));
                }

                index++;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the unnamed (indexed) arguments that were passed in.
        /// </summary>
        public List<string> IndexedArguments { get { return this.indexedArguments; } }

        /// <summary>
        /// Gets a value indicating whether to ignore invalid arguments.
        /// </summary>
        public bool IgnoreInvalidArguments { get { return (this.keySets & 8) == 8; } }

        /// <summary>
        /// Gets a value indicating whether the identity evaluation should ignore case.
        /// </summary>
        public bool IgnoreCase { get { return (this.keySets & 4) == 4; } }

        /// <summary>
        /// Gets a value indicating whether abbreviated key names are resolved.
        /// </summary>
        public bool AllowPartialMatches { get { return (this.keySets & 1) == 1; } }

        /// <summary>
        /// Gets a value indicating whether to enforce single character matches.
        /// </summary>
        public bool EnforceSingleCharacterMatching { get { return (this.keySets & 2) == 2; } }

        /// <summary>
        /// Gets the active keys in the parser, where the incoming arguments will be validated against.
        /// </summary>
        public KeyCollection Keys
        {
            get
            {
                return this.keys;
            }
        }

        /// <summary>
        /// Sets the active key pattern.
        /// </summary>
        public string KeyPattern
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                else if (value.Length == 0)
                {
                    throw new ArgumentException("The KeyPattern may not be empty.");
                }

                if (this.keyPattern != value)
                {
                    this.keyPattern = value;
                    ArgumentParser.regex = new Regex(string.Format(@"^(/|-{{1,2}})(?<Name>{0})(?<!-)[:=]?(?<Value>.*)$", this.keyPattern), RegexOptions.Compiled);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the key within the arguments.  Indexing is based off key name.  
        /// If the argument does not exist, it is a null value.
        /// </summary>
        /// <param name="key">The name of the key to look up.</param>
        /// <returns>The value associated with the key.</returns>
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public object this[string key]
        {
            get
            {
                return this.BaseGet(key);
            }

            set
            {
                this.BaseSet(key, value);
            }
        }
        #endregion

        #region Public State Methods
        /// <summary>
        /// Checks to see if there is an argument with a given name.
        /// </summary>
        /// <param name="key">The name of the key to look for.</param>
        /// <returns>Whether or not there is an argument with the given name.</returns>
        public bool HasArgument(string key)
        {
            return this.BaseGet(key) != null;
        }

        /// <summary>
        /// Parse the input arguments against the registered keys into a 
        /// more accessible format, stopping at the end-of-options marker.
        /// </summary>
        /// <param name="args">The input arguments to be parsed.</param>
        /// <returns>A bool indicating whether the parsing was successful or not.</returns>
        public bool ParseHelp(string[] args)
        {
            List<string> unparsedArguments = new List<string>(args);

            while (unparsedArguments.Count > 0)
            {
                if (unparsedArguments[0] == "--")
                {
                    break;
                }

                Definition definition;

                //Identify the next item to be evaluated.
                int identityStatus = this.Identify(unparsedArguments, out definition);

                //Depending off the current state, do the following...
                if (identityStatus == 0)
                {
                    if (definition.Key.AllowsMultiple == true)
                    {
                        ArrayList list = this[definition.Key.Name] as ArrayList;
                        if (list == null)
                        {
                            list = new ArrayList();
                            this[definition.Key.Name] = list;
                        }

                        list.Add(definition.Value);
                    }
                    else if (definition.Key.IsMultiValue == true)
                    {
                        OrderedDictionary dictionary = this[definition.Key.Name] as OrderedDictionary;
                        if (dictionary == null)
                        {
                            dictionary = new OrderedDictionary();
                            this[definition.Key.Name] = dictionary;
                        }

                        string name = definition.SecondaryValue ?? string.Empty;
                        dictionary[name] = definition.Value;
                    }
                    else if (this[definition.Key.Name] == null)
                    {
                        this[definition.Key.Name] = definition.Value;
                    }
                    else if (definition.Key.IsNumeric == true)
                    {
                        this[definition.Key.Name] = (int)this[definition.Key.Name] + (int)definition.Value;
                    }
                    else
                    {
                        this[definition.Key.Name] = definition.Value;
                    }
                }
                else if (identityStatus == 1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Registers the given keys and parses the input parameters into a more 
        /// accessible format.
        /// </summary>
        /// <param name="args">The input arguments to be parsed.</param>
        /// <param name="keyNames">The names of the keys to be registered.</param>
        /// <returns>A bool indicating whether the parsing was successful or not.</returns>
        public bool Parse(string[] args, params string[] keyNames)
        {
            IEqualityComparer<string> comparer = this.IgnoreCase == false ? EqualityComparer<string>.Default : new IgnoreCaseComparer();
            this.keys = new KeyCollection(comparer);
            this.indexedArguments = new List<string>();

            int index = 0;
            while (index < keyNames.Length)
            {
                string keyName = keyNames[index];
                Match match = regex.Match(keyName);
                Key key = new Key(match.Success ? match.Groups["Name"].Value : keyName);

                if (this.keys.Contains(key.Name) == false)
                {
                    this.keys.Add(key);
                }

                index++;
            }

            return this.ParseHelp(args);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Identifies an argument from the expected input parameters.  It takes the next item on the unparsed 
        /// arguments and identifies if it is an argument or not.  If so, it takes the argument applicable, and
        /// removes the unparsed value in the Values Collection.
        /// </summary>
        /// <param name="unparsedArguments">The string representation of the next item to be evaluated.</param>
        /// <param name="definition">
        /// The Identity as passed in reference, that will be adjusted once an argument has been extracted 
        /// from the unparsed arguments string.
        /// </param>
        /// <returns>
        /// 0: success, 1: fail, 2: not an argument, kept as an indexed argument.
        /// </returns>
        private int Identify(List<string> unparsedArguments, out Definition definition)
        {
            string remainder = string.Empty;
            string identity = string.Empty;
            string value = string.Empty;
            definition = new Definition();
            string unparsedArgument = unparsedArguments[0];
            definition.Argument = unparsedArgument;
            unparsedArguments.RemoveAt(0);
            Match regexMatch = regex.Match(unparsedArgument);

            if (regexMatch.Success == false)
            {
                if (this.IgnoreInvalidArguments == true)
                {
                    this.indexedArguments.Add(unparsedArgument);
                    return 2;
                }
                else
                {
                    this.OnInvalidArgument(string.Format("Argument \"{0}\" is not a valid argument.", unparsedArgument), null);
                    return 1;
                }
            }

            string prefix = regexMatch.Groups[1].Value;
            identity = regexMatch.Groups["Name"].Value;
            value = regexMatch.Groups["Value"].Value;
            Match extendedMatch = KeyValueExpression.Match(identity);

            if (prefix == "--" && extendedMatch.Success == true)
            {
                identity = extendedMatch.Groups["Name"].Value;
                value = extendedMatch.Groups["Value"].Value;
            }

            Regex identityRegex = new Regex(@"(?<Identity>\w+[_-]?\w*)", this.IgnoreCase == true ? RegexOptions.IgnoreCase : RegexOptions.None);
            if (prefix == "-" && this.EnforceSingleCharacterMatching == true)
            {
                Match compoundMatch = identityRegex.Match(identity);
                if (compoundMatch.Groups["Name"].Success == true)
                {
                    string lead = compoundMatch.Groups["Identity"].Value;
                    string letters = compoundMatch.Groups["Name"].Value;
                    if (letters.Length > 1)
                    {
                        remainder = lead + letters.Substring(1);
                    }

                    identity = lead + letters.Substring(0, 1);
                }
                else if (identity.Length > 0)
                {
                    remainder = identity.Substring(1);
                    identity = identity.Substring(0, 1);
                }
            }
            else if (this.AllowPartialMatches == true)
            {
                List<string> matches = this.keys.GetNames(identity, this.IgnoreCase);
                if (matches.Count > 1 && matches.Contains(identity) == false)
                {
                    if (this.IgnoreInvalidArguments == true)
                    {
                        this.indexedArguments.Add(unparsedArgument);
                    }

                    this.OnInvalidArgument(string.Format(@"The argument ""{0}"" is ambiguous in it's definition ({1}).", identity, FormatStringArray(matches)), null);
                    return 1;
                }

                if (matches.Count == 1)
                {
                    string name = matches[0];
                    if (string.Compare(identity, name, this.IgnoreCase, CultureInfo.InvariantCulture) != 0)
                    {
                        identity = name;
                    }
                }
            }

            Match identityMatch = identityRegex.Match(identity);
            definition.Key = this.keys[identity];
            if (definition.Key == null && identityMatch.Success == true)
            {
                Key match = this.keys[identityMatch.Groups["Name"].Value];
                if (match != null && match.IsBinary == true)
                {
                    definition.Key = match;
                }
            }

            if (definition.Key == null)
            {
                if (this.IgnoreInvalidArguments == true)
                {
                    this.indexedArguments.Add(unparsedArgument);
                    return 2;
                }
                else
                {
                    this.OnInvalidArgument(string.Format(@"The argument ""{0}"" is invalid.", unparsedArgument), definition.Key);
                    return 1;
                }
            }

            if (definition.Key.AcceptsValue == false)
            {
                if (value.Length > 0)
                {
                    if (this.IgnoreInvalidArguments == true)
                    {
                        this.indexedArguments.Add(unparsedArgument);
                    }

                    this.OnInvalidArgument(string.Format(@"The argument ""{0}"" does not accept a value.", unparsedArgument), definition.Key);
                    return 1;
                }

                definition.Value = (definition.Key.IsNumeric == false && this.keys[identity] == null) ? 0 : 1;

                if (this.EnforceSingleCharacterMatching == true && remainder.Length > 0)
                {
                    unparsedArguments.Insert(0, prefix + remainder);
                }
            }
            else
            {
                string secondaryIdentity = remainder.Length > 0 ? remainder : value;

                if (secondaryIdentity.Length == 0 && unparsedArguments.Count > 0)
                {
                    string futureValue = unparsedArguments[0];
                    if (regex.Match(futureValue).Success == false)
                    {
                        prefix = string.Empty;
                        secondaryIdentity = futureValue;
                        unparsedArguments.RemoveAt(0);
                    }
                }

                if (secondaryIdentity.Length == 0)
                {
                    if (definition.Key.IsValueOptional == true)
                    {
                        if (definition.Key.IsBinary == true)
                        {
                            definition.Value = this.keys[identity] != null;
                        }
                        else
                        {
                            definition.Value = definition.Key.TrueValue;
                        }

                        return 0;
                    }

                    this.OnInvalidArgument(string.Format(@"The argument ""{0}"" requires a value.", unparsedArgument), definition.Key);
                    return 1;
                }

                if (definition.Key.IsBinary == true && this.keys[identity] == null)
                {
                    definition.Value = false;
                    return 0;
                }

                string valuePattern = (definition.Key.IsMultiValue == true ? @"(?<Value>[^:=]+)[:=]%1$" : "%1$") +
                                      (definition.Key.IsValueOptional == true ? "?" : string.Empty);

                if (definition.Key.PatternType == ValuePatternType.Any)
                {
                    Regex defaultValueExpression = new Regex("^" + valuePattern.Replace("%1$", @"(?<Binary>.+)") + "$");
                    Match valueMatch = defaultValueExpression.Match(secondaryIdentity);
                    if (valueMatch.Success == true)
                    {
                        definition.SecondaryValue = valueMatch.Groups["Value"].Value;
                        definition.Value = (valueMatch.Groups["Binary"].Success == true) ? definition.Key.ConvertValue(valueMatch.Groups["Binary"].Value) : definition.Key.TrueValue;
                    }
                    else
                    {
                        if (this.IgnoreInvalidArguments == true)
                        {
                            this.indexedArguments.Add(unparsedArgument);
                        }

                        this.OnInvalidArgument(string.Format(@"The value ""{0}"" of the argument ""{1}"" is not valid.", secondaryIdentity, identity), definition.Key);
                        return 1;
                    }
                }
                else if (definition.Key.PatternType == ValuePatternType.Integer)
                {
                    Regex integerValueExpression = new Regex("^" + valuePattern.Replace("%1$", @"(?<Binary>[-+]?\d+)") + @"(?<Remainder>.*)$");
                    Match valueMatch = integerValueExpression.Match(secondaryIdentity);
                    if (valueMatch.Success == true)
                    {
                        definition.SecondaryValue = valueMatch.Groups["Value"].Value;
                        definition.Value = (valueMatch.Groups["Binary"].Success == true)
                            ? definition.Key.ConvertValue(valueMatch.Groups["Binary"].Value)
                            : (valueMatch.Groups["NoArgument"].Success == true) ? (object)0 : definition.Key.TrueValue;
                        remainder = valueMatch.Groups["Remainder"].Value;
                        if (remainder.Length > 0)
                        {
                            unparsedArguments.Insert(0, prefix + remainder);
                        }
                    }
                    else
                    {
                        if (remainder.Length > 0)
                        {
                            unparsedArguments.Insert(0, prefix + remainder);
                        }

                        if (this.IgnoreInvalidArguments == true)
                        {
                            this.indexedArguments.Add(unparsedArgument);
                        }

                        this.OnInvalidArgument(string.Format(@"The value ""{0}"" of the argument ""{1}"" is not valid ({2}).", secondaryIdentity, identity, definition.Key.IsMultiValue == true ? "name:integer" : "integer"), definition.Key);
                        return 1;
                    }
                }
                else if (definition.Key.PatternType == ValuePatternType.Decimal)
                {
                    Regex decimalValueExpression = new Regex("^" + valuePattern.Replace("%1$", @"(?<Binary>[-+]?\d*\.?\d+)") + @"(?<Remainder>.*)$");
                    Match valueMatch = decimalValueExpression.Match(secondaryIdentity);
                    if (valueMatch.Success == true)
                    {
                        definition.SecondaryValue = valueMatch.Groups["Value"].Value;
                        definition.Value = (valueMatch.Groups["Binary"].Success == true)
                            ? definition.Key.ConvertValue(valueMatch.Groups["Binary"].Value)
                            : (valueMatch.Groups["NoArgument"].Success == true) ? (object)0d : definition.Key.TrueValue;
                        remainder = valueMatch.Groups["Remainder"].Value;
                        if (remainder.Length > 0)
                        {
                            unparsedArguments.Insert(0, prefix + remainder);
                        }
                    }
                    else
                    {
                        if (remainder.Length > 0)
                        {
                            unparsedArguments.Insert(0, prefix + remainder);
                        }

                        if (this.IgnoreInvalidArguments == true)
                        {
                            this.indexedArguments.Add(unparsedArgument);
                        }

                        this.OnInvalidArgument(string.Format(@"The value ""{0}"" of the argument ""{1}"" is not valid ({2}).", secondaryIdentity, identity, definition.Key.IsMultiValue == true ? "name:number" : "number"), definition.Key);
                        return 1;
                    }
                }

                if (definition.Key.IsMultiValue == true && definition.SecondaryValue == null)
                {
                    if (this.IgnoreInvalidArguments == true)
                    {
                        this.indexedArguments.Add(unparsedArgument);
                        this.indexedArguments.Add(secondaryIdentity);
                    }

                    this.OnInvalidArgument(string.Format(@"The argument ""{0}"" requires a name.", unparsedArgument), definition.Key);
                    return 1;
                }

                definition.Argument = definition.Argument + " " + secondaryIdentity;
            }

            return 0;
        }

        /// <summary>
        /// Executes the Invalid Argument Identified event.
        /// </summary>
        /// <param name="infoAboutException">The data to be sent along with the event.</param>
        protected void OnInvalidArgument(InvalidArgumentDetails infoAboutException)
        {
            if (this.InvalidArgumentIdentified != null)
            {
                this.InvalidArgumentIdentified(this, infoAboutException);
            }
        }

        /// <summary>
        /// Executes the Invalid Argument Identified event.
        /// </summary>
        /// <param name="message">The message data.</param>
        /// <param name="key">The key being evaluated.</param>
        private void OnInvalidArgument(string message, Key key)
        {
            InvalidArgumentDetails infoAboutException = new InvalidArgumentDetails(message, key);
            this.OnInvalidArgument(infoAboutException);
        }

        /// <summary>
        /// Will take a list of strings and reformat them into a string that can be printed to the user.
        /// </summary>
        /// <param name="stringArguments">The <see cref="IEnumerable{T}"/> that contains the potential arguments.</param>
        /// <returns>A representation of the potential arguments.</returns>
        internal static string FormatStringArray(IEnumerable<string> stringArguments)
        {
            var enumerator = stringArguments.GetEnumerator();
            var builder = new System.Text.StringBuilder("[");
            if (enumerator.MoveNext() == true)
            {
                builder.AppendFormat("\"{0}\"", enumerator.Current);

                while (enumerator.MoveNext() == true)
                {
                    builder.AppendFormat(", \"{0}\"", enumerator.Current);
                }
            }

            builder.Append("]");
            return builder.ToString();
        }
        #endregion

        #region Nested Types
        /// <summary>
        /// The result of identifying a single argument.
        /// </summary>
        private sealed class Definition
        {
            /// <summary>
            /// The key the argument was matched to.
            /// </summary>
            public Key Key;

            /// <summary>
            /// The argument text as it was consumed.
            /// </summary>
            public string Argument;

            /// <summary>
            /// The secondary value (the sub-name of a multi-value argument).
            /// </summary>
            public string SecondaryValue;

            /// <summary>
            /// The value of the argument.
            /// </summary>
            public object Value;
        }

        /// <summary>
        /// Compares key names without regard to case.
        /// </summary>
        private sealed class IgnoreCaseComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(string obj)
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
            }
        }
        #endregion
    }
}
