using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Результат работы объекта
	/// </summary>
	internal class HardwareComponent
	{
		private object syncRoot = new object();

		/// <summary>
		/// Закэшированный индекс найденного параметра.
		/// </summary>
		private int? cachedIndex;

		/// <summary>
		/// Закэшированный список параметров.
		/// </summary>
		private List<string> values;

		/// <summary>
		/// Компонент был определен
		/// </summary>
		public virtual bool IsDetected => Index != 0;

		/// <summary>
		/// Полученное значение компонента или пустая строка, если значение неопределенно;
		/// </summary>
		public virtual string Value
		{
			get
			{
				var index = Index - 1;
				if ((index >= Values.Count) || (index < 0))
				{
					return ("");
				}
				return (Values[index]);
			}
		}

		/// <summary>
		/// Индекс найденного параметра (от 1) или 0, если параметр не найден.
		/// </summary>
		private int Index
		{
			get
			{
				if ((cachedIndex == null))
				{
					lock (syncRoot)
					{
						cachedIndex = DetectIndex();
					}
				}

				return (cachedIndex.Value);
			}
		}

		/// <summary>
		/// Список доступных параметров расширения для поиска данных.
		/// </summary>
		private List<string> Values
		{
			get
			{
				if ((values == null))
				{
					values = new List<string>()
					{
						@"Version",
						@"SerialNumber",
						@"UUID",
						@"IdentifyingNumber",
						@"BaseBoard",
						@"OracleXETNSListener",
						@"OracleXEClrAgent"
					};
				}

				return (values);
			}
		}

		/// <summary>
		/// Определение индекса параметра.
		/// </summary>
		/// <returns>Индекс параметра или 0.</returns>
		protected virtual int DetectIndex()
		{
			var num = 0;
			try
			{
				// Выполняем поиск доступных параметров.
				var board = ServiceRegistry.Instance.Resolve<IBoardInfo>();
				if ((board != null))
				{
					num = FindIndex(board.Manufacturer);
					if ((num == 0))
					{
						num = FindIndex(board.Product);
					}
				}

				var wine = Environment.GetEnvironmentVariable(
					"WINELOADERNOEXEC");
				if ((!string.IsNullOrEmpty(wine)))
				{
					// ReSharper disable once StringLiteralTypo
					if (string.Equals(wine, "EXCLUDEDLLS",
						    StringComparison.OrdinalIgnoreCase))
					{
						num = FindIndex("BaseBoard");
					}
				}

				if ((!string.IsNullOrEmpty(
					    Environment.GetEnvironmentVariable(
						    "DYLD_LIBRARY_PATH"))
				    || (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(
					    "DYLD_FRAMEWORK_PATH")))))
				{
					num = FindIndex("ProviderName");
				}
			}
			catch (Exception exception)
			{
				System.Diagnostics.Debug.WriteLine(exception.Message);
			}

			return num;
		}

		/// <summary>
		/// Получение индекса записи из списка параметров расширений.
		/// </summary>
		protected int FindIndex(string argumentName)
		{
			var func = new Predicate<string>(value =>
				argumentName.IndexOf(value,
					StringComparison.OrdinalIgnoreCase) != -1);
			return Values.FindIndex(func) + 1;
		}
	}
}
