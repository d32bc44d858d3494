/*
 * Registers the hardware and license factories in the shared ServiceRegistry, then picks board,
 * processor and monitor readers for the detected OS (Windows, macOS or Linux) and registers each
 * under its interface. On any other OS the three readers stay null and are not registered. Call
 * Initialize before code that resolves these services, such as HardwareComponent.DetectIndex,
 * which resolves IBoardInfo.
 */
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Инициализация ограничений следующими сервисами.
	/// </summary>
	internal sealed class DotNetPlatformRestrictions
	{
		/// <summary>
		/// Выполнение инициализации всех обязанных сервисов.
		/// </summary>
		public static void Initialize()
		{
			// The null defaults mark an unrecognized OS, so the guards below skip registration.
			IBoardInfo board = null;
			IProcessorInfo processor = null;
			IMonitorInfo monitors = null;

			// Set up instances
			var registry = ServiceRegistry.Instance;
			registry.Register(typeof(IFactory<HardwareInfo>),
				new HardwareInfoFactory());

			registry.Register(typeof(IFactory<LicenseInfo>),
				new LicenseInfoFactory());

			// Windows
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				board = new WindowsBoardInfo();
				processor = new WindowsProcessorInfo();
				monitors = new WindowsMonitorInfo();
			}
			// Mac OS
			else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				board = new MacBoardInfo();
				processor = new MacProcessorInfo();
				monitors = new MacMonitorInfo();
			}
			// Linux
			else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				board = new LinuxBoardInfo();
				processor = new LinuxProcessorInfo();
				monitors = new LinuxMonitorInfo();
			}

			// Each reader is registered only when an OS branch created it, never as a null
			// instance.
			if (board != null)
			{
				ServiceRegistry.Instance.Register(typeof(IBoardInfo), board);
			}

			if (processor != null)
			{
				ServiceRegistry.Instance.Register(typeof(IProcessorInfo), processor);
			}

			if (monitors != null)
			{
				ServiceRegistry.Instance.Register(typeof(IMonitorInfo), monitors);
			}
		}
	}
}
