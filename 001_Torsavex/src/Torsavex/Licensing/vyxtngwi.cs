/*
 * Static shims over base-library calls: exceptions, non-generic lists and dictionaries,
 * invariant-culture case changes, stream closing, type names, debug asserts, the platform newline
 * and environment variables. Callers shown here use it for PEM headers, stream closing and the
 * newline.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Torsavex.Licensing
{
    internal abstract class vyxtngwi
    {
        /// <summary>Returns an exception indicating the method is not yet implemented.</summary>
        internal static Exception sboofnrp(string aMessage)
        {
            return new NotImplementedException(aMessage);
        }

        /// <summary>
        /// Returns non-generic ArrayList and Hashtable objects, so elements come back as object and
        /// need a cast at the caller.
        /// </summary>
        internal static System.Collections.IList sboofnrq()
        {
            return new System.Collections.ArrayList();
        }

        internal static System.Collections.IList sboofnrr(int aCapacity)
        {
            return new System.Collections.ArrayList(aCapacity);
        }

        internal static System.Collections.IList sboofnrs(System.Collections.ICollection aCollection)
        {
            // Copies the elements of aCollection into a new list; later changes to either one do
            // not affect the other.
            return new System.Collections.ArrayList(aCollection);
        }

        internal static System.Collections.IDictionary sboofnrt()
        {
            return new System.Collections.Hashtable();
        }

        /// <summary>
        /// Invariant culture keeps case changes the same on every machine, whatever its locale.
        /// </summary>
        internal static string sboofnru(string aString)
        {
            return aString.ToLower(CultureInfo.InvariantCulture);
        }

        internal static string sboofnrv(string aString)
        {
            return aString.ToUpper(CultureInfo.InvariantCulture);
        }

        internal static void sboofnrw(System.IO.Stream aStream)
        {
            aStream.Close();
        }

        /// <summary>
        /// Throws NullReferenceException when o is null.
        /// </summary>
        internal static string sboofnrx(object o)
        {
            return o.GetType().FullName;
        }

        /// <summary>
        /// Debug.Assert is conditional on DEBUG, so release builds skip this check entirely.
        /// </summary>
        internal static void sboofnry(bool aCheck)
        {
            System.Diagnostics.Debug.Assert(aCheck);
        }

        private static readonly CompareInfo invariantCompareInfo = CultureInfo.InvariantCulture.CompareInfo;

        /// <summary>
        /// Read once at type initialization, so it holds Environment.NewLine for the life of the
        /// process.
        /// </summary>
        internal static readonly string eamedvml = GetNewLine();

        private static string GetNewLine()
        {
            return System.Environment.NewLine;
        }

        /// <summary>
        /// Returns null both when the variable is not set and when reading it raises a
        /// SecurityException.
        /// </summary>
        internal static string sboofnro(string aVariable)
        {
            try
            {
                return Environment.GetEnvironmentVariable(aVariable);
            }
            catch (System.Security.SecurityException)
            {
                return null;
            }
        }
    }
}
