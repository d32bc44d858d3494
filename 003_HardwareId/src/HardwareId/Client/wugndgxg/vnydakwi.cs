/*
 * Event argument that records a name and a vnydakzf item, both set only when constructed.
 */
using System;

namespace HardwareId.Client.wugndgxg
{
    internal sealed class vnydakwi : EventArgs
    {
        private readonly string name;
        private readonly vnydakzf item;

        public vnydakwi(string name, vnydakzf item)
        {
            this.name = name;
            this.item = item;
        }
    }
}
