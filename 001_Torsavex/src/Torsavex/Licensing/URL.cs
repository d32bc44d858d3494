/*
 * Models a link built from an application string, text and data. The public constructors reject a
 * null application and set the application and data fields directly. Every property, Match and
 * ToString forward through MSRStorage.Property, Match statically and the rest with this instance.
 * FirstFlag and CallGenerateString can only be set, and Result can only be read.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class URL
    {
        private string _application;

        private string _text;

        private string _data;

        private string _url;

        private string _result;

        private bool _firstFlag;

        private bool _secondFlag;

        public string Application
        {
            get => (string) MSRStorage.Property(4532156, null, this, null);
            set
            {
                var a = new object[] {value};
                MSRStorage.Property(4534545, null, this, a);
            }
        }

        public string Text
        {
            get => (string) MSRStorage.Property(4536157, null, this, null);
            set
            {
                var a = new object[] {value};
                MSRStorage.Property(4535474, null, this, a);
            }
        }

        public string Data
        {
            get => (string) MSRStorage.Property(4535707, null, this, null);
            set
            {
                var a = new object[] {value};
                MSRStorage.Property(4537080, null, this, a);
            }
        }

        public string Url
        {
            get => (string) MSRStorage.Property(4537284, null, this, null);
            set
            {
                var a = new object[] {value};
                MSRStorage.Property(4537123, null, this, a);
            }
        }

        public bool FirstFlag
        {
            set
            {
                var a = new object[] {value};
                MSRStorage.Property(4535926, null, this, a);
            }
        }

        public bool CallGenerateString
        {
            set
            {
                var a = new object[] {value};
                MSRStorage.Property(4536323, null, this, a);
            }
        }

        public string Result => (string) MSRStorage.Property(4530733, null, this, null);

        public static URL Match(string yes)
        {
            var a = new object[] {yes};
            return (URL)MSRStorage.Property(4585688, null, null, a);
        }

        /// <summary>
        /// Leaves every field at its default: null strings and false flags.
        /// </summary>
        internal URL()
        {
        }

        public URL(string text)
        {
            // Only null is rejected; an empty string is accepted.
            if (text == null) throw new ArgumentNullException(StringStorage.Get(41827));
            _application = text;
        }

        public URL(string text, string data)
        {
            // data is stored without a null check, so it may be null while _application may not.
            if (text == null) throw new ArgumentNullException(StringStorage.Get(41765));
            _application = text;
            _data = data;
        }

        public override string ToString()
        {
            return (string) MSRStorage.Property(4586852, null, this, null);
        }
    }
}
