/*
 * Event payloads: StartEventArgs exposes only its source string and keeps its ValueReporter
 * private, while FinishEventArgs exposes its ValueReporter as Result, settable only by its
 * constructor.
 */
using System;

namespace Framework
{
    internal sealed class StartEventArgs : EventArgs
    {
        public string Source { get { return source; } }
        private string source;
        private ValueReporter Type;

        public StartEventArgs(string source, ValueReporter type) 
        {
            this.source = source;
            Type = type;
        }
    }

    internal sealed class FinishEventArgs : EventArgs
    {
        public ValueReporter Result { get; private set; }
        
        public FinishEventArgs(ValueReporter type)
        {
            Result = type;
        }
    }
}
