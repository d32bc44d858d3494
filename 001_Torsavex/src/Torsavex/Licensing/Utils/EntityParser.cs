/*
 * Holds a single integer position that callers can read and overwrite freely; the class adds no
 * parsing logic.
 */
namespace Torsavex.Licensing.Utils
{
    internal sealed class EntityParser
    {
        private int _position;

        public EntityParser()
        {
        }

        public int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }
    }
}
