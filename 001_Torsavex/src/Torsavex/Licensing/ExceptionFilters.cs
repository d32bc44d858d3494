/*
 * Two static predicates on an exception, each wrapping it in a one-element argument array and
 * returning the bool that xigutmjg.qxuvogwr yields for its own numeric id.
 */
namespace Torsavex.Licensing
{
    using System;

    internal static class ExceptionFilters
    {
        public static bool Filter(Exception exception)
        {
            object[] objArray1 = new object[] { exception };
            return (bool) xigutmjg.qxuvogwr(5613581, null, null, objArray1);
        }

        public static bool FilterSecondary(Exception exception)
        {
            object[] objArray1 = new object[] { exception };
            return (bool) xigutmjg.qxuvogwr(5614986, null, null, objArray1);
        }
    }
}
