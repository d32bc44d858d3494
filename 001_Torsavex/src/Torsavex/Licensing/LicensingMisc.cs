/*
 * Defines small licensing types: watermark elements that carry a message and an optional
 * restriction, list-backed collections of restrictions and of active watermarks, an exception that
 * carries a request error number, a holder for a parser position, and a version pattern.
 * ActiveWatermarkCollection stores only ActiveWatermark instances, while WatermarkCollection keeps
 * restrictions as untyped objects. Each collection creates its own list in its constructor.
 * VersionPattern takes one to four components, each at least -1, and leaves any component it is
 * not given as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Torsavex.Licensing
{
    internal sealed class ActiveWatermark : WatermarkElement
    {
        public string Message { get; set; }
        public object Restriction { get; set; }

        public ActiveWatermark(string message)
        {
            // A null message is rejected before it is assigned, so Message is non-null right after
            // either constructor runs, though the public setter can later assign null.
            if (message == null)
                throw new ArgumentNullException("message");
            this.Message = message;
        }

        /// <summary>
        /// Chains to the one-argument constructor first, so the null check on message applies here
        /// too; restriction itself may be null.
        /// </summary>
        public ActiveWatermark(string message, object restriction) : this(message)
        {
            this.Restriction = restriction;
        }
    }

    internal sealed partial class WatermarkCollection : WatermarkElement, IEnumerable<object>
    {
        private readonly List<object> _restrictions;

        public List<object> Restrictions
        {
            get { return _restrictions; }
        }

        /// <summary>
        /// Reads the same list that Restrictions exposes, so it counts every item, including any
        /// that callers add through that public list.
        /// </summary>
        public int UnparsedRestrictionCount
        {
            get { return Restrictions.Count; }
        }

        public WatermarkCollection()
        {
            // Created once and never replaced, since the field is readonly, so Restrictions always
            // returns this same instance.
            _restrictions = new List<object>();
        }
    }

    /// <summary>
    /// Represents an ordered list of <see cref="ActiveWatermark"/>s.
    /// </summary>
    internal sealed partial class ActiveWatermarkCollection : WatermarkElement, IList<ActiveWatermark>
    {
        private List<ActiveWatermark> _list;

        #region IList<ActiveWatermark> Members

        public ActiveWatermarkCollection()
        {
            _list = new List<ActiveWatermark>();
        }

        public void Clear()
        {
            _list.Clear();
        }

        #endregion
    }

    internal sealed class ServerException : Exception
    {
        private int _requestError;
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerException">ServerException</see> class.
        /// </summary>
        /// <param name="message">The error description string.</param>
        public ServerException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerException">ServerException</see> class.
        /// </summary>
        /// <param name="message">The error description string.</param>
        /// <param name="requestError">The RequestError error number.</param>
        public ServerException(string message, int requestError) : base(message)
        {
            _requestError = requestError;
        }
    }

    internal sealed class WatermarkParser
    {
        private int _position;

        public WatermarkParser()
        {
        }

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }
    }

    internal sealed class VersionPattern
    {
        private int _major;
        /// <summary>
        /// The components after major are nullable, and null means the constructor was not given
        /// that part; for example new VersionPattern(3, 1) leaves _build and _revision null.
        /// </summary>
        private int? _minor;
        private int? _build;
        private int? _revision;

        public VersionPattern(int major)
        {
            // -1 is the smallest value accepted for any component and -2 or lower throws. Checks
            // run from major onward, so (-2, -5) reports major.
            if (major < -1)
                throw new ArgumentOutOfRangeException("major");
            _major = major;
        }

        public VersionPattern(int major, int minor)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException("major");
            if (minor < -1)
                throw new ArgumentOutOfRangeException("minor");
            _major = major;
            _minor = minor;
        }

        public VersionPattern(int major, int minor, int build)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException("major");
            if (minor < -1)
                throw new ArgumentOutOfRangeException("minor");
            if (build < -1)
                throw new ArgumentOutOfRangeException("build");
            _major = major;
            _minor = minor;
            _build = build;
        }

        public VersionPattern(int major, int minor, int build, int revision)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException("major");
            if (minor < -1)
                throw new ArgumentOutOfRangeException("minor");
            if (build < -1)
                throw new ArgumentOutOfRangeException("build");
            if (revision < -1)
                throw new ArgumentOutOfRangeException("revision");
            _major = major;
            _minor = minor;
            _build = build;
            _revision = revision;
        }
    }
}
