/*
 * Guards against a null argument, then casts the ToEventCore result back to the caller's type
 * argument.
 */
using System;

namespace Torsavex.Licensing
{
    internal static partial class OutputEventFactory
    {
        #region Methods (1) 

        // Public Methods (1) 

        public static TEventType ToEvent<TEventType>(TEventType value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            // The cast fails at run time if ToEventCore returns an object of another type.
            return (TEventType)ToEventCore(value);
        }
        #endregion Methods 
    }
}
