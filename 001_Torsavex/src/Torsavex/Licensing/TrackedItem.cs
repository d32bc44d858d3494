/*
 * Records usage of one named license member: its name and member, how often it was touched, when
 * it was last touched and the last validation result stored for it. Touch stamps the local time
 * and increments AccessCount. SetValidationResult overwrites Result. AccessTime derives a span
 * from the first and last access times. The constructor rejects a null name or member, though both
 * stay settable afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing
{
    internal sealed class TrackedItem : ITrackedItem
    {
        private DateTime firstAccessTime;
        private DateTime? lastAccessTime;

        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the member.
        /// </summary>
        /// <value>The name of the member.</value>
        public string Member { get; set; }

        /// <summary>
        /// Gets or sets the access count.
        /// </summary>
        /// <value>The access count.</value>
        public int AccessCount { get; set; }

        /// <summary>
        /// Gets or sets the validation result.
        /// </summary>
        /// <value>The validation result.</value>
        public ValidationResult? Result { get; set; }

        /// <summary>
        /// Gets the first access time.
        /// </summary>
        /// <value>The first access time.</value>
        public DateTime FirstAccessTime
        {
            get { return firstAccessTime; }
        }

        /// <summary>
        /// Gets the last access time.
        /// </summary>
        /// <value>The last access time.</value>
        public DateTime? LastAccessTime
        {
            get { return lastAccessTime; }
        }

        /// <summary>
        /// Gets the access time.
        /// </summary>
        /// <value>The access time.</value>
        public TimeSpan? AccessTime
        {
            get
            {
                // Until Touch has run there is no last access time, so the span is null.
                if (lastAccessTime == null)
                    return null;

                // Duration makes the span non-negative whichever time is earlier: first at
                // 10:00:00 and last at 10:00:05 gives five seconds, and so does the reverse.
                return (lastAccessTime.Value - FirstAccessTime).Duration();
            }
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        public TrackedItem(string name, string member)
        {
            if (name == null)
                throw new ArgumentNullException(lmsfghmz.obehuwys(3507));

            if (member == null)
                throw new ArgumentNullException(lmsfghmz.obehuwys(3475));

            Name = name;
            Member = member;
        }

        public void Touch()
        {
            // Each call moves the last access time forward and adds one to the count, so three
            // touches leave AccessCount at 3.
            lastAccessTime = DateTime.Now;

            AccessCount += 1;
        }

        public void SetValidationResult(ValidationResult result)
        {
            Result = result;
        }

        /// <summary>
        /// Collapses an integer code into a ValidationResult. 0 is Valid; 1 to 3 and 20 are
        /// Invalid; 4 and 7 are ForcedOff; 5 is Expired; 6 is MaintenanceExpired; 21 and 25 to 27
        /// are Unauthorized; 22 is SignatureVerificationFailed; 23 is NodeLocked; 24 is
        /// CheckInMissing. Any other code, negatives included, is Invalid.
        /// </summary>
        private static ValidationResult ToValidationResult(int bits)
        {
            switch (bits)
            {
                case 0:
                    return ValidationResult.Valid;
                case 1:
                    return ValidationResult.Invalid;
                case 2:
                    return ValidationResult.Invalid;
                case 3:
                    return ValidationResult.Invalid;
                case 4:
                    return ValidationResult.ForcedOff;
                case 5:
                    return ValidationResult.Expired;
                case 6:
                    return ValidationResult.MaintenanceExpired;
                case 7:
                    return ValidationResult.ForcedOff;
                case 20:
                    return ValidationResult.Invalid;
                case 21:
                    return ValidationResult.Unauthorized;
                case 22:
                    return ValidationResult.SignatureVerificationFailed;
                case 23:
                    return ValidationResult.NodeLocked;
                case 24:
                    return ValidationResult.CheckInMissing;
                case 25:
                    return ValidationResult.Unauthorized;
                case 26:
                    return ValidationResult.Unauthorized;
                case 27:
                    return ValidationResult.Unauthorized;
                default:
                    return ValidationResult.Invalid;
            }
        }
    }
}
