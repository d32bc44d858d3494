/// <summary>
/// Tracks arbitrary objects through matching Register and Unregister calls.
/// </summary>
internal interface IObjectTracker
{
	void Register(object item);

	void Unregister(object item);
}
