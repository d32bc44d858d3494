/*
 * Exposes static clock members: Name, Value, Count, Time and Check each forward to
 * Interpreter.Invoke with a fixed numeric identifier and cast the returned object to their
 * declared type. The static constructor makes one call of its own, passing its method handle, and
 * it runs before the first use of any member. No field in the shown code is assigned directly.
 * Sample is a mutable pair of a long and an int that the circular list holds.
 */
using System;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class ClockCheck
    {
        private static readonly CircularList<ClockCheck.Sample> _samples;
        private static readonly DateTime _startTime;
        private static string _firstValue;
        private static string _secondValue;

        public static string Name
        {
            get { return (string)Interpreter.Invoke(4773318, null, null, null); }
        }

        public static string Value
        {
            get { return (string)Interpreter.Invoke(4773544, null, null, null); }
        }

        public static int Count
        {
            get { return (int)Interpreter.Invoke(4773847, null, null, null); }
        }

        public static DateTime Time
        {
            get { return (DateTime)Interpreter.Invoke(4774196, null, null, null); }
        }

        static ClockCheck()
        {
            // GetMethodFromHandle is given ClockCheck's type handle, so the current method is
            // resolved against this class before it is passed to the interpreter.
            Interpreter.Invoke(4758738, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(ClockCheck).TypeHandle), null, null);
        }

        public static bool Check(DateTime? date = null)
        {
            // The nullable date is boxed into the argument array, so calling Check() with no
            // argument passes null. Unboxing the result to bool throws if the call returns null.
            object[] args = new object[] { date };
            return (bool)Interpreter.Invoke(4775488, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(ClockCheck).TypeHandle), null, args);
        }

        private static string GetFirstValue()
        {
            return (string)Interpreter.Invoke(4936220, null, null, null);
        }

        private static string GetSecondValue()
        {
            return (string)Interpreter.Invoke(4538346, null, null, null);
        }

        /// <summary>
        /// Because this is a struct, a copy returned by a method or indexer is independent.
        /// Changing its Value or Count does not change the stored item unless the copy is written
        /// back.
        /// </summary>
        internal struct Sample
        {
            private long _value;
            private int _count;

            public long Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public int Count
            {
                get { return _count; }
                set { _count = value; }
            }
        }
    }
}
