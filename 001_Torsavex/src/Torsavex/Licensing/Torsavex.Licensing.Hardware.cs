using System;
using System.Threading;

namespace Torsavex.Licensing
{
    #region Service Implementation

    /// <summary>
    /// Thrown when an action is performed that is not valid in the current environment.
    /// </summary>
    internal class RuntimeException : Exception
    {
        /// <summary>
        /// Constructs a new RuntimeException exception.
        /// </summary>
        public RuntimeException(String message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new RuntimeException exception.
        /// </summary>
        public RuntimeException(Int32 hr) : base(String.Format("0x{0:X8}", hr))
        {
        }
    }

    /// <summary>
    /// Thrown when an action is performed that is not valid in the current environment.
    /// </summary>
    internal sealed class VirtualMachineException : RuntimeException { public VirtualMachineException() : base("The action is prohibited in the current runtime environment.") { } }

    /// <summary>
    /// Thrown when the system clock on the machine has been rolled back.
    /// </summary>
    internal sealed class SystemClockRollbackException : RuntimeException { public SystemClockRollbackException() : base("The system clock on the machine has been rolled back.") { } }

    /// <summary>
    /// Takes no message argument, so every instance carries the same fixed text and callers can
    /// only tell cases apart by exception type.
    /// </summary>
    internal sealed class EnvironmentViolationException : RuntimeException { public EnvironmentViolationException() : base("The operation is not permitted in the current runtime environment.") { } }

    /// <summary>
    /// Like the other RuntimeException subclasses here, this uses a fixed message, so the type is
    /// the only thing that identifies the failure.
    /// </summary>
    internal sealed class EnvironmentRestrictionException : RuntimeException { public EnvironmentRestrictionException() : base("The current runtime environment is not supported.") { } }

    /// <summary>
    /// Represents the current information about the underlying environment the product is running.
    /// </summary>
    internal sealed partial class CurrentEnvironment : IEnvironmentInformation
    {
        /// <summary>
        /// Assigned nowhere in the code shown here, so it stays null unless another part of this
        /// partial class sets it.
        /// </summary>
        private Fortification LinkedList;

        /// <summary>
        /// Gets the product name of the underlying product.
        /// </summary>
        public String ApplicationName
        {
            get => AppInfo.ApplicationName;
        }

        /// <summary>
        /// Gets the name of the host process the product is running within.
        /// </summary>
        public String ProcessName
        {
            // ProcessName returns the same value as ApplicationName, not the host process name.
            get => AppInfo.ApplicationName;
        }

        /// <summary>
        /// Gets the number of instances of the product that are currently running.
        /// </summary>
        public Int32 InstanceCount
        {
            get => AppInfo.InstanceCount;
        }

        /// <summary>
        /// Gets the version number of the underlying product.
        /// </summary>
        public String ApplicationVersion
        {
            get => AppInfo.ApplicationVersion;
        }

        /// <summary>
        /// Gets a value indicating whether the process is 64 bit.
        /// </summary>
        public Boolean Is64BitProcess
        {
            // Reflects the running process, so the same build reports false when hosted in a
            // 32-bit process on a 64-bit OS.
            get => Environment.Is64BitProcess;
        }
    }

    /// <summary>
    /// Represents the current information about the underlying network the product is connected.
    /// </summary>
    internal sealed partial class CurrentNetwork : INetworkInformation
    {
    }

    /// <summary>
    /// Represents an implementation of a semaphore that can be shared across processes and users.
    /// </summary>
    internal sealed class VersaphoreSync : SuperSync, IDisposable
    {
        private readonly Semaphore Semaphore;

        /// <summary>
        /// Constructs and initializes a new named semaphore that can be seen across multiple process
        /// and session boundaries.
        /// </summary>
        internal VersaphoreSync(String mutantName)
        {
            // Created with an initial count of 0 and a maximum of 1, so the first TrySemaphore
            // blocks until some holder calls ExitSemaphore; a second Release while the count is
            // already 1 throws SemaphoreFullException.
            Semaphore = new Semaphore(0, 1, @"Global\" + mutantName, out Boolean createdNew);
        }

        /// <summary>
        /// Disposes the Semaphore object.
        /// </summary>
        public void Dispose() => Semaphore.Dispose();

        /// <summary>
        /// The calling thread exits the semaphore, releasing it for use by other processes and users.
        /// </summary>
        public void ExitSemaphore() => Semaphore.Release();

        /// <summary>
        /// Blocks the calling thread until the semaphore receives a signal.
        /// </summary>
        public Boolean TrySemaphore(Int32 millisecondsTimeout) => Semaphore.WaitOne(millisecondsTimeout);
    }

    /// <summary>
    /// Represents the current information about the underlying hardware platform.
    /// </summary>
    internal sealed partial class CurrentSystem : ISystemInformation
    {
        /// <summary>
        /// Single shared instance created when the type is first initialized; all callers read
        /// system information through this one object.
        /// </summary>
        public static readonly ISystemInformation Instance = new CurrentSystem();
    }

    internal sealed partial class RuntimeFortification : Fortification
    {
    }


    /// <summary>
    /// Represents the current information about the underlying environment the product is running.
    /// </summary>
    internal sealed partial class CurrentTarget : IEnvironmentInformation
    {
        /// <summary>
        /// Assigned nowhere in the code shown here, so it stays null unless another part of this
        /// partial class sets it.
        /// </summary>
        private Fortification LinkedList;

        /// <summary>
        /// Gets the product name of the underlying product.
        /// </summary>
        public String ApplicationName
        {
            get => AppInfo.ApplicationName;
        }

        /// <summary>
        /// Gets the name of the host process the product is running within.
        /// </summary>
        public String ProcessName
        {
            // ProcessName returns the same value as ApplicationName, not the host process name.
            get => AppInfo.ApplicationName;
        }

        /// <summary>
        /// Gets the number of instances of the product that are currently running.
        /// </summary>
        public Int32 InstanceCount
        {
            get => AppInfo.InstanceCount;
        }

        /// <summary>
        /// Gets the version number of the underlying product.
        /// </summary>
        public String ApplicationVersion
        {
            get => AppInfo.ApplicationVersion;
        }

        /// <summary>
        /// Gets a value indicating whether the process is 64 bit.
        /// </summary>
        public Boolean Is64BitProcess
        {
            // Reflects the running process, so the same build reports false when hosted in a
            // 32-bit process on a 64-bit OS.
            get => Environment.Is64BitProcess;
        }
    }

    /// <summary>
    /// Represents the current information about the underlying network the product is connected.
    /// </summary>
    internal sealed partial class CurrentTargetNetwork : INetworkInformation
    {
    }

    internal partial struct PACKED_FILE_TIME
    {
        /// <summary>
        /// Stored as a 64-bit integer rather than a DateTime; the unit and epoch are set by
        /// whatever code writes this field.
        /// </summary>
        public Int64 LastUpdated;
        public Int64 ServerTime;
    }		
    #endregion
}
