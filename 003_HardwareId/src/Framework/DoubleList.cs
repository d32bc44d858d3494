/*
 * Pairs a query string, which can only be set, with a replaceable list of field names; the
 * constructor stores both as given, null included, through the property setters.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Framework
{
    internal sealed class DoubleList
    {
        private string _query;
        private List<string> _fields;

        public string Query { set { _query = value; } }
        public List<string> Fields
        {
            get
            {
                return _fields;
            }

            set
            {
                _fields = value;
            }
        }
        public DoubleList(string query, List<string> fields)
        {
            Query = query;
            Fields = fields;
        }
    }
}
