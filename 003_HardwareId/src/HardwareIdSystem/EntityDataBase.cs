namespace HardwareIdSystem
{
	internal abstract class EntityDataBase
	{
		public abstract string LicenseData { get; }
	}
}
