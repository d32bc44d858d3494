/*
 * Holds what is known about one license id: either the loaded license or the error from loading
 * it. It also holds three usage dictionaries, for features, fields and restrictions, keyed by
 * name/value pair.
 */
using System;
using System.Collections.Generic;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class wohvulrq
        {
            ILicense license;
            Exception error;
            /// <summary>
            /// Created once in the constructor and never replaced, so callers can rely on these
            /// being non-null and change them in place through the getters.
            /// </summary>
            readonly Dictionary<wohvulrp, wohvulro> features;
            readonly Dictionary<wohvulrp, wohvulro> fields;
            readonly Dictionary<wohvulrp, wohvulro> restrictions;

            public ILicense yagtvjsb
            {
                get { return license; }
                set { license = value; }
            }

            public Exception yagtvjsc
            {
                set { error = value; }
            }

            public Dictionary<wohvulrp, wohvulro> yagtvjsd
            {
                get { return features; }
            }

            public Dictionary<wohvulrp, wohvulro> yagtvjse
            {
                get { return fields; }
            }

            public Dictionary<wohvulrp, wohvulro> yagtvjsf
            {
                get { return restrictions; }
            }

            public wohvulrq()
            {
                features = new Dictionary<wohvulrp, wohvulro>();
                fields = new Dictionary<wohvulrp, wohvulro>();
                restrictions = new Dictionary<wohvulrp, wohvulro>();
            }
        }
    }
}
