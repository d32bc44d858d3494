/*
 * Event data for the loader's license file check, carrying the candidate path; when Successful
 * reads true after handlers run, the loader skips that file.
 */
using System;

namespace CamelLoaderBaseNameSpace
{
    sealed internal class HardwareInfoEventArgs : EventArgs
    {
        private string _path;

        private bool _successful;
        public bool Successful
        {
            get
            {
                return _successful;
            }
        }

        public HardwareInfoEventArgs(string path)
        {
            // Only null is rejected; an empty path is accepted.
            if (path == null)
            {
                throw new ArgumentNullException("Null HardwareInfo Request.");
            }
            this._path = path;
        }
    }
}
