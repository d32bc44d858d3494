/*
 * Holds a machine fingerprint made of a base text plus optional settings and renders them as one
 * string through Value, which ToString also returns. Parse fills an instance from a
 * comma-separated list whose first item is the base text and whose later items are key=value
 * pairs. Every setter clears the cached result_, so Value rebuilds the string after any change and
 * otherwise returns the stored copy.
 */
using System;
using System.Linq;
using System.Text;

namespace Drabeza
{
    sealed class HardwareMachine
    {
        private string text_;
        private string caption_;
        private string replacement_;
        private string version_;
        private string result_;
        private bool noIdentifier_;
        private bool noMoreManagement_;

        public HardwareMachine(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            text_ = text;
        }

        public HardwareMachine(string text, string replacement)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            text_ = text;
            replacement_ = replacement;
        }

        public override string ToString()
        {
            return Value;
        }

        public static HardwareMachine Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (text.Length == 0)
                throw new ArgumentException("The text was invalid.");

            HardwareMachine fingerprint = new HardwareMachine();
            var values = text.Split(',');
            for (int i = 0; i < values.Length; i++)
            {
                var value = values[i].Trim();
                // The first item is always taken as the base text, even if it contains '='.
                if (i == 0)
                {
                    fingerprint.Text = value;
                    continue;
                }

                // Items without '=' or with more than one, such as "c=a=b", throw; "c=" is
                // accepted and gives an empty value.
                var tokens = value.Split('=');
                if (tokens.Length != 2)
                    throw new ArgumentException("Invalid format for invariant.");
                
                // Only the key is lowercased, so "C=Box" matches "c"; the value keeps its case,
                // and spaces around '=' are not trimmed, so "c = Box" has key "c " and matches
                // nothing.
                var argument = tokens[0].ToLowerInvariant();
                // Keys that match no case are ignored without error.
                switch (argument)
                {
                    case "r":
                        fingerprint.Replacement = tokens[1];
                        break;
                    case "caption":
                    case "c":
                        fingerprint.Caption = tokens[1];
                        break;
                    case "version":
                        fingerprint.Version = tokens[1];
                        break;
                    case "no-id":
                        string noId = tokens[1];
                        // Only "true" in any case sets the flag; any other value, such as "1",
                        // clears it instead of failing.
                        fingerprint.NoIdentifier = (bool.TrueString.Equals(noId, StringComparison.OrdinalIgnoreCase));
                        break;
                    case "nmm":
                        string nmm = tokens[1];
                        fingerprint.NoMoreManagement = (bool.TrueString.Equals(nmm, StringComparison.OrdinalIgnoreCase));
                        break;
                }
            }
            return fingerprint;
        }

        internal HardwareMachine() { }

        public string Text { get { return text_; } set { text_ = value; result_ = null; } }
        public string Caption { get { return caption_; } set { caption_ = value; result_ = null; } }
        public string Replacement { get { return replacement_; } set { replacement_ = value; result_ = null; } }
        public string Version { get { return version_; } set { version_ = value; result_ = null; } }
        public bool NoIdentifier { set { noIdentifier_ = value; result_ = null; } }
        public bool NoMoreManagement { set { noMoreManagement_ = value; result_ = null; } }
        /// <summary>
        /// Parts are appended in a fixed order: text, r, caption, version, ni, nmm. For Text "ABC",
        /// Caption "" and NoIdentifier true the result is "ABC+caption=none+ni".
        /// </summary>
        public string Value { get { 
            if (result_ != null) {
                return result_;
            }

            var hashBuilder = new StringBuilder();
            hashBuilder.Append(text_);

            // An empty replacement is left out, while an empty caption or version below is written
            // as "none"; only null leaves those out.
            if (!string.IsNullOrEmpty(replacement_)) {
                hashBuilder.Append("+");
                hashBuilder.Append("r=");
                hashBuilder.Append(replacement_);
            }

            if (caption_ != null)
            {
                hashBuilder.Append("+");
                hashBuilder.Append("caption=");
                hashBuilder.Append(caption_.Length == 0 ? "none" : caption_);
            }

            if (version_ != null)
            {
                hashBuilder.Append("+");
                hashBuilder.Append("version=");
                hashBuilder.Append(version_.Length == 0 ? "none" : version_);
            }

            if (noIdentifier_)
            {
                hashBuilder.Append("+ni");
            }

            if (noMoreManagement_)
            {
                hashBuilder.Append("+nmm");
            }

            return result_ = hashBuilder.ToString();
            
        } }
    }
}
