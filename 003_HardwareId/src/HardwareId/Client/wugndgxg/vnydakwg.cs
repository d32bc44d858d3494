/*
 * Event argument that captures a name and a vnydakzd item in read-only fields at construction.
 */
using System;

namespace HardwareId.Client.wugndgxg
{
    internal sealed class vnydakwg : EventArgs
    {
        private readonly string name;
        private readonly vnydakzd item;

        public vnydakwg(string name, vnydakzd item)
        {
            this.name = name;
            this.item = item;
        }
    }
}
