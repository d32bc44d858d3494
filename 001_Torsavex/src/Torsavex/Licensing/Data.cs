/*
 * Holds a source string and a text along with a count; the constructor rejects null for either
 * string.
 */
using System;

namespace Torsavex.Licensing
{
    sealed class Data
    {
        #region FIELDS

        private DateTime Expiration;
        private DateTime? Timestamp;
        private string Source;
        private string Description;
        private int Amount;
        #endregion

        #region PROPERTIES
        public string Version
        {
            // The setter is the only accessor, so the source can be set here but never read back
            // through this property.
            set => this.Source = value;
        }

        public string GetText
        {
            get => this.Description;
            set => this.Description = value;
        }

        public int SetCount
        {
            get => this.Amount;
            set => this.Amount = value;
        }
        #endregion

        public Data(string source, string text)
        {
            if (source == null) throw new ArgumentNullException(StringTable.GetStringCode(42441));
            if (text == null) throw new ArgumentNullException(StringTable.GetStringCode(41782));

            // Both arguments go through the property setters, so Version fills Source and GetText
            // fills Description.
            Version = source;
            GetText = text;
        }
    }
}
