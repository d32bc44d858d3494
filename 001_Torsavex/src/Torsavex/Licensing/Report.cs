/*
 * Base class for reports that write into an owner Context. Subclasses implement SendReport, and
 * exceptions gathered through AddError are attached by AddLicenseData.
 */
using System;

namespace Torsavex.Licensing
{
    internal abstract class Report : IReport
    {
        private Context owner;
        private readonly System.Collections.Generic.List<Context> errors;
        public abstract void SendReport();

        public System.Collections.Generic.List<Context> Errors
        {
            get { return errors; }
        }

        public Context Owner
        {
            get { return owner; }
        }

        public Report(Context owner)
        {
            this.owner = owner;
            this.errors = new System.Collections.Generic.List<Context>();
        }

        protected void AddLicenseData(Context data)
        {
            // The "license_data" entry is written only when at least one error has been recorded.
            if (Errors.Count > 0)
                data.SetData("license_data", Errors);
        }

        protected void AddError(Exception exception)
        {
            // Failures while building the error context are swallowed, so AddError itself does not
            // throw.
            try
            {
                Errors.Add(ReportData.GetContext(exception, false, true));
            }
            catch (Exception)
            { }
        }
    }
}
