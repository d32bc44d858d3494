using System;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// This class represents the information surrounding a recorded exception.
    /// </summary>
    internal sealed class RemoteExceptionInfo
    {
        #region private fields
        /// <summary>
        /// The time that the exception was recorded.
        /// </summary>
        private DateTime time;

        /// <summary>
        /// The time of the last exception recorded.
        /// </summary>
        private DateTime? lastTime;

        /// <summary>
        /// Contains the current exception details.
        /// </summary>
        private string message;
        /// <summary>
        /// Contains the name of the current license, feature, restriction or field
        /// that is being handled when an exception occurs.
        /// </summary>
        private string target;
        /// <summary>
        /// The number of occurrences of this exception.
        /// </summary>
        private int occurrenceCount;
        #endregion

        #region public properties

        #region exception_message
        /// <summary>
        /// Sets the exception message.
        /// </summary>
        /// <value>
        /// The exception message.
        /// </value>
        public string Message
        {
            // The property is write-only. Once set, the message cannot be read back through this
            // type.
            set => this.message = value;
        }
        #endregion

        #region exception_target
        /// <summary>
        /// Gets or sets the exception target.
        /// See <see cref="RemoteLicenseMonitor"/>.
        /// </summary>
        /// <value>
        /// The exception target.
        /// </value>
        public string Target
        {
            // Target is the only string that can be both set and read. It names the license,
            // feature, restriction or field being handled when the exception happened.
            get => this.target;
            set => this.target = value;
        }
        #endregion exception_target

        #region occurrence_count
        /// <summary>
        /// Gets or sets how many times this exception has occurred.
        /// </summary>
        public int OccurrenceCount
        {
            // The setter accepts any int, including zero or negative values, and does no range
            // check. Callers own the counting rule.
            get => this.occurrenceCount;
            set => this.occurrenceCount = value;
        }
        #endregion

        #region exception_time
        /// <summary>
        /// Gets the occurrence time.
        /// </summary>
        /// <value>
        /// The exception time.
        /// </value>
        public DateTime Time
        {
            // Unboxing to the non-nullable DateTime throws NullReferenceException if the call
            // returns null.
            get { return (DateTime)gaohjexx.ioqrfqgq(4268007, null, this, null); }
        }
        #endregion

        #region previous_exception_time
        /// <summary>
        /// Gets the last exception's time.
        /// </summary>
        /// <value>
        /// The last exception's time.
        /// </value>
        public DateTime? LastTime
        {
            get
            {
                // Unlike Time, this unboxes to DateTime?, so a null result means no earlier
                // occurrence. It is not an error.
                return (DateTime?)gaohjexx.ioqrfqgq(4267212,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        #endregion

        #region exception_time_delta
        /// <summary>
        /// Gets the time between the recorded exception and the last one.
        /// </summary>
        /// <value>
        /// The elapsed time.
        /// </value>
        public TimeSpan? Elapsed
        {
            get
            {
                // The result is nullable. When there is no previous time, no difference can be
                // produced and null is expected.
                return (TimeSpan?)gaohjexx.ioqrfqgq(4267410,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        #endregion
        #endregion

        #region ctor
        /// <summary>
        /// Creates a new instance of the <see cref="RemoteExceptionInfo"/> class.
        /// </summary>
        /// <param name="parameter">The exception message.</param>
        /// <param name="exceptionObject">The exception target.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameter"/> or <paramref name="exceptionObject"/> are null.
        /// </exception>
        public RemoteExceptionInfo(string parameter, string exceptionObject)
        {
            // Both checks run before any assignment, so a failed construction never leaves a
            // half-filled instance.
            if (parameter == null) { throw new ArgumentNullException(gaohjexm.ioqrfqfs(41219)); }
            if (exceptionObject == null) { throw new ArgumentNullException(gaohjexm.ioqrfqfs(41230)); }

            // The assignment goes through the property setters rather than the fields, so any
            // logic later added to the setters also runs at construction.
            this.Message = parameter;
            this.Target = exceptionObject;
        }
        #endregion

        #region methods

        /// <summary>
        /// Clears the last exception information.
        /// </summary>
        public void ClearLastTime()
        {
            // After this call, LastTime and Elapsed may read as null. Do not rely on them
            // afterwards without checking.
            gaohjexx.ioqrfqgq(4268666, null, this, null);
        }

        #endregion
    }
}
