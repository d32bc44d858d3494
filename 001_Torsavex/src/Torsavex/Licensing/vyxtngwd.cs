/*
 * Carries the settings that the shared-memory classes read when they build a mapping: a name, a
 * folder for backing files and a size in bytes. The values are fixed at construction and exposed
 * through read-only properties.
 */
namespace Torsavex.Licensing
{

    internal sealed class vyxtngwd
    {

        private readonly string name;

        private readonly string tempFolder;

        private readonly long bufferSize;

        /// <summary>
        /// Uses the system temp folder from Path.GetTempPath, so only callers that need another
        /// folder pass one.
        /// </summary>
        public vyxtngwd(string aName, long aBufferSize)
            : this(aName, System.IO.Path.GetTempPath(), aBufferSize)
        {
        }

        public vyxtngwd(string aName, string aTempFolder, long aBufferSize)
        {
            name = aName;
            tempFolder = aTempFolder;
            bufferSize = aBufferSize;
        }

        /// <summary>
        /// vyxtngvz joins this with sgqgaxem to form the file name, and vyxtngwa prefixes it to
        /// form the mapping name.
        /// </summary>
        public string sgqgaxel
        {
            get
            {
                return this.name;
            }
        }

        public string sgqgaxem
        {
            get
            {
                return this.tempFolder;
            }
        }

        /// <summary>
        /// The capacity given to both mapping types, in bytes.
        /// </summary>
        public long sgqgaxen
        {
            get
            {
                return this.bufferSize;
            }
        }
    }
}
