using System;

namespace HardwareId
{
    /// <summary>
    /// HardwareIdException is thrown if the hardware ID cannot be detected.
    /// </summary>
    internal class HardwareIdException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the HardwareIdException class.
        /// </summary>
        /// <param name="message"></param>
        public HardwareIdException(string message) : base(message)
        {

        }
        /// <summary>
        /// Initializes a new instance of the HardwareIdException class using an integer as a mesage.
        /// </summary>
        /// <param name="message"></param>
        public HardwareIdException(int message) : base(string.Format("HardwareId returned {0}", message))
        {

        }

    }

    /// <summary>
    /// Represents a exception when hardware ID is not detected.
    /// </summary>
    internal sealed class DetectionFailedException : HardwareIdException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetectionFailedException"/> class.
        /// </summary>
        public DetectionFailedException() : base("Could not detect a hardware Id")
        {
        }
    }

    /// <summary>
    /// Generic failed exception.
    /// </summary>
    internal sealed class FatalException : HardwareIdException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FatalException() : base("Fatal exception")
        {
        }
    }

    /// <summary>
    /// Thrown if the class is not initialized.
    /// </summary>
    internal sealed class NotInitializedException : HardwareIdException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotInitializedException"/> class.
        /// </summary>
        public NotInitializedException() : base("Class not initialized")
        {

        }
    }
    /// <summary>
    /// Thrown if something is not initialized.
    /// </summary>
    internal sealed class NotInitialized : HardwareIdException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotInitialized"/> class.
        /// </summary>
        public NotInitialized() : base("Not initialized")
        {

        }
    }
}
