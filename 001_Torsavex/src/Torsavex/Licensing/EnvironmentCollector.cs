/*
 * Base for collectors that fill a ReportNode with environment data. A subclass implements Collect
 * to write entries into Node, and it can pass failures to RecordError, which turns each exception
 * into a report node in Errors. AttachErrors copies that list onto a target node. QueryObjects
 * runs a management query built from property names and a class name and turns each non-empty
 * result row into a ReportNode.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Generic;

    internal abstract class EnvironmentCollector : EnvironmentCollectorBase
    {
        // Fields
        private ReportNode node;
        /// <summary>
        /// Created once in the constructor and never replaced, so Errors always returns the same
        /// list.
        /// </summary>
        private readonly List<ReportNode> errors;

        // Methods
        public EnvironmentCollector(ReportNode node)
        {
            this.node = node;
            this.errors = new List<ReportNode>();
        }

        public abstract void Collect();

        protected void AttachErrors(ReportNode target)
        {
            // With no recorded errors the target is left untouched, so no empty error entry
            // appears in the report.
            if (this.Errors.Count > 0)
            {
                target.SetValue("2", this.Errors);
            }
        }

        protected void RecordError(Exception exception)
        {
            // A failure while describing the exception is swallowed, so recording never throws out
            // of the collector; that error is then simply absent from Errors.
            try
            {
                this.Errors.Add(ReportHelper.DescribeException(exception, false, true));
            }
            catch (Exception)
            {
            }
        }

        protected virtual List<ReportNode> QueryObjects(string[] properties, string className)
        {
            List<ReportNode> list = new List<ReportNode>();
            // The query text joins the property names with a separator and appends the class name;
            // each result row is a dictionary looked up by property name.
            foreach (Dictionary<string, object> current in ManagementQuery.Execute("2" + string.Join("2", properties) + "2" + className))
            {
                IDictionary<string, object> vals = current;
                // Null or empty rows are skipped, so the list can be shorter than the row count,
                // and it is empty when the query yields nothing.
                if (vals != null && vals.Count != 0)
                {
                    ReportNode item = new ReportNode();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        string key = properties[i];
                        object value = null;
                        // A property missing from a row is left out of its node rather than stored
                        // as null; keys pass through ReportHelper.NormalizeKey first.
                        if (vals.TryGetValue(key, out value))
                        {
                            item.SetEntry(ReportHelper.NormalizeKey(key), value);
                        }
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        // Properties
        public List<ReportNode> Errors
        {
            get
            {
                return this.errors;
            }
        }

        public ReportNode Node
        {
            get
            {
                return this.node;
            }
        }
    }
}
