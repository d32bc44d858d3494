// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Данные сущности с фиксированным значением.
	/// </summary>
	internal sealed class DefaultEntityData : EntityDataBase
	{
		/// <summary>
		/// Информация, которая будет сохранена в лицезии.
		/// </summary>
		public override string LicenseData
		{
			get { return ""; }
		}
	}
}
