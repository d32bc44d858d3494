using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Tracks the licence texts that the licence readers validate: a key for each text, then the
    /// licence read or the exception thrown under that key.
    /// </summary>
    internal interface efcrdmbm
    {
        string ydevxwth(string licenseKey);

        void ydevxwti(string key, ILicense license);

        void ydevxwtj(string key, Exception exception);
    }
}
