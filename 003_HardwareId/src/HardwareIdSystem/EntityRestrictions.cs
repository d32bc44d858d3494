using System;
using System.ComponentModel;

// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Реализация доступа к ограничениям для конкретной сущности системы.
	/// </summary>
	internal sealed class EntityRestrictions : IRestrictionContext, IRestrictionKeyStorage
	{
		/// <summary>
		/// Родительская система ограничений.
		/// </summary>
		private IRestrictionContext parent;

		/// <summary>
		/// Контекст лицензии из ComponentModel.
		/// </summary>
		private readonly LicenseContext context;

		/// <summary>
		/// Система ограничений, ассоциированная с текущей сущностью.
		/// </summary>
		private RestrictionSystem restrictions;

		/// <summary>
		/// Инициализация экземпляра ограничений, ассоциированных с контекстом лицензии.
		/// </summary>
		/// <param name="context">Контекст лицензии из ComponentModel.</param>
		public EntityRestrictions(LicenseContext context)
		{
			if ((context == null))
			{
				throw new ArgumentNullException("context");
			}
			this.context = context;
			restrictions = new RestrictionSystem();
		}

		/// <summary>
		/// Информация, которая будет сохранена в лицезии.
		/// </summary>
		public string LicenseData
		{
			get
			{
				if ((context.UsageMode == LicenseUsageMode.Designtime))
				{
					return "{Name}" + ";" + "{Description}" + ";" + "{Version}";
				}
				return ("");
			}
		}

		/// <summary>
		/// Родительская система ограничений.
		/// </summary>
		public IRestrictionContext Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		/// <summary>
		/// Система ограничения, ассоциированная с текущей сущностью.
		/// </summary>
		public RestrictionSystem Restrictions
		{
			get
			{
				if ((parent != null))
				{
					return (parent.Restrictions);
				}
				return (restrictions);
			}
			set { restrictions = value; }
		}

		/// <summary>
		/// Получение сервиса системы ограничений, ассоциированной с текущей сущностью.
		/// </summary>
		/// <param name="serviceType">Тип сервиса.</param>
		/// <returns>Сервис ограничений.</returns>
		public object GetService(Type serviceType)
		{
			// Сначала предполагаем, что сервис должен лежать на уровне ассоциированной системы ограничений.
			var service = context.GetService(serviceType);
			if ((service != null))
			{
				return (service);
			}

			// Если там нет, то ищем требуемый сервис в родительской системе ограничений.
			var parentContext = Parent;
			if ((parentContext != null))
			{
				return (parentContext.GetService(serviceType));
			}

			// Если ничего не нашли, то возвращаем <see langword="null"/>.
			return null;
		}

		/// <summary>
		/// Получение закэшированного кода активации, ассоциированной с текущей лицензией.
		/// </summary>
		/// <param name="type">Тип контроллера лицензий.</param>
		/// <returns>Код активации.</returns>
		public string GetSavedKey(Type type)
		{
			return context.GetSavedLicenseKey(type, null);
		}

		/// <summary>
		/// Установка закэшированного кода активации, ассоциированной с текущей лицензией.
		/// </summary>
		/// <param name="type">Тип контроллера лицензий.</param>
		/// <param name="key">Код активации.</param>
		public void SetSavedKey(Type type, string key)
		{
			context.SetSavedLicenseKey(type, key);
		}
	}
}
