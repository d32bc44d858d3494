/*
 * Event data built from a required record string kept in serialNumber; a null record throws
 * ArgumentNullException, and the License property reads back an ExtraCustomParameter field.
 */
using System;
using System.ComponentModel;
using Torsavex.Licensing.Core;
namespace Torsavex.Licensing
{
    internal sealed class LicenseActivatedEventArgs : EventArgs
    {
        private string serialNumber;
        private ExtraCustomParameter license;
        public ExtraCustomParameter License
        {
            get { return this.license; }
        }
        public LicenseActivatedEventArgs(string record)
        {
            if (record == null)
            {
                throw new ArgumentNullException("record");
            }
            this.serialNumber = record;
        }
    }
}
