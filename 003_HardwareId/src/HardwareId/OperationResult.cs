/*
 * Holds the result of an operation: an optional success flag, an optional numeric code and a
 * message. The nullable fields let "not reported" be told apart from false or zero.
 */
namespace HardwareId
{
    internal sealed class OperationResult
    {
        private bool? _success;
        private int? _code;
        private string _message;

        public bool? Success
        {
            get { return _success; }
            set { _success = value; }
        }

        public int? Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public OperationResult()
        {
        }
    }
}
