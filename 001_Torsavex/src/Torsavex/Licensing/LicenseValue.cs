/*
 * Holds a license value made of text and a URL. Parse builds one from a string through
 * MSRStorage.Property with no instance, the Text and Url accessors forward with this value, and
 * Text can only be written.
 */
namespace Torsavex.Licensing
{
    internal sealed class LicenseValue
    {
        private string _text;

        private URL _url;

        private string _data;

        public string Text
        {
            set
            {
                object[] a = {value};
                MSRStorage.Property(4522586, null, this, a);
            }
        }

        public URL Url
        {
            get => (URL) MSRStorage.Property(4522914, null, this, null);
            set
            {
                object[] a = {value};
                MSRStorage.Property(4522138, null, this, a);
            }
        }

        public static LicenseValue Parse(string a)
        {
            object[] a2 = {a};
            return (LicenseValue) MSRStorage.Property(4523593, null, null, a2);
        }

        internal LicenseValue()
        {
        }
    }
}
