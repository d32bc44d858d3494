/*
 * Turns text of the form "source, fingerprint" into a HardwareId: the part before the first comma,
 * trimmed, becomes Source, and everything after it is parsed by HardwareMachine.Parse. Both
 * property setters also reset the cached result_ field.
 */
using System;

namespace Drabeza
{
    sealed class HardwareId
    {
        private string source_;
        private HardwareMachine fingerprint_;
        private string result_;

        public string Source
        {
            set
            {
                source_ = value;
                result_ = null;
            }
        }

        public HardwareMachine Fingerprint
        {
            get
            {
                return fingerprint_;
            }
            set
            {
                fingerprint_ = value;
                result_ = null;
            }
        }

        public static HardwareId Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (text.Length == 0)
                throw new ArgumentException("The text was invalid.");

            HardwareId bouknowhat = new HardwareId();
            // Only the first comma splits; for "abc, XYZ, c=Box" Source is "abc" and " XYZ, c=Box"
            // goes on to the fingerprint parser, which trims each item.
            int comma = text.IndexOf(',');
            if (comma == -1)
                throw new ArgumentException("Invalid format for identifier.");

            bouknowhat.Source = text.Substring(0, comma).Trim();
            bouknowhat.Fingerprint = HardwareMachine.Parse(text.Substring(comma + 1));
            return bouknowhat;
        }

        internal HardwareId() { }
    }
}
