/*
 * Records how often a restriction outcome was reported and when. Each IncrementRequestCount call
 * raises the count and moves the UTC timestamps forward. The last two timestamps give the interval
 * between the two most recent requests.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class RestrictionEvent
    {
        private DateTime _timeStamp;
        private DateTime? _previousTimeStamp;
        private string _key;
        private string _machineAddress;
        private int _requestCount;

        public string Key
        {
            set { _key = value; }
        }

        public string MachineAddress
        {
            get { return _machineAddress; }
            set { _machineAddress = value; }
        }

        public int RequestCount
        {
            get { return _requestCount; }
            set { _requestCount = value; }
        }

        public DateTime LastRequestedDateTime
        {
            get
            {
                return _timeStamp;
            }
        }

        public DateTime? PreviousRequestedDateTime
        {
            get
            {
                return _previousTimeStamp;
            }
        }

        /// <summary>
        /// Lifted subtraction gives null until a second request has set a previous timestamp.
        /// </summary>
        public TimeSpan? RequestInterval
        {
            get
            {
                return _timeStamp - _previousTimeStamp;
            }
        }

        public RestrictionEvent(string key, string machine)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            if (machine == null)
                throw new ArgumentNullException("machine");

            this.Key = key;
            this.MachineAddress = machine;
        }

        /// <summary>
        /// Example: calls at time T and T+5s leave RequestCount at 2, with LastRequestedDateTime
        /// T+5s, PreviousRequestedDateTime T and RequestInterval 5s.
        /// </summary>
        public void IncrementRequestCount()
        {
            this.RequestCount++;

            DateTime currentUtcDateTime = DateTime.UtcNow;

            // The default DateTime value means no request has been recorded yet, so the first call
            // sets only the latest timestamp.
            if (_timeStamp == default(DateTime))
                _timeStamp = currentUtcDateTime;
            else
            {
                _previousTimeStamp = _timeStamp;
                _timeStamp = currentUtcDateTime;
            }
        }
    }
}
