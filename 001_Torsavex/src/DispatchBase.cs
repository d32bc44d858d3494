/// <summary>
/// Static constructor makes one argument-free CallDispatcher call at type initialization.
/// </summary>
abstract class DispatchBase
{
	public static readonly KeyParameters Default;
		static DispatchBase()
		{
			CallDispatcher
				.Invoke("\uE6A7");
		}
	}
