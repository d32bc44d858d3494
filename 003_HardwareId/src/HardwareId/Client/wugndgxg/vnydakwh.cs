/*
 * Event argument holding a name and its related exception, both fixed once in the constructor.
 */
using System;

namespace HardwareId.Client.wugndgxg
{
    internal sealed class vnydakwh : EventArgs
    {
        #region Fields
        private readonly string name;
        private readonly Exception error;
        private string message;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the message field rather than the name or the exception.
        /// </summary>
        public string cvplsvsz => message;
        #endregion

        #region Constructors
        public vnydakwh(string name, Exception error)
        {
            this.name = name;
            this.error = error;
        }
        #endregion
    }
}
