/*
 * Event argument pairing a name with an exception, both set only in the constructor.
 */
using System;

namespace HardwareId.Client.wugndgxg
{
    internal sealed class vnydakwj : EventArgs
    {
        private readonly string name;
        private readonly Exception error;

        public vnydakwj(string name, Exception error)
        {
            this.name = name;
            this.error = error;
        }
    }
}
