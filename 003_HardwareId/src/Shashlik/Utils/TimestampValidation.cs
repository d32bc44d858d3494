/*
 * Holds a nullable time offset and a validity flag, both read-only from outside. The parameterless
 * constructor leaves Offset null and IsValid false.
 */
using System;

////ReSharper disable UnusedMember.Global 
////ReSharper disable CheckNamespace

namespace Shashlik.Utils
{
    /// <summary>
    /// 时间戳校验
    /// </summary>
    internal sealed class TimestampValidation
    {
        private TimeSpan? _offset;
        private bool      _isValid;

        public TimeSpan? Offset
        {
            get { return _offset; }
        }

        public bool IsValid
        {
            get { return _isValid; }
        }

        public TimestampValidation()
        {
        }
    }
}
