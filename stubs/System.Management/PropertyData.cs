// Stand-in for WMI (System.Management): one property of a WMI object, its name and value.
namespace System.Management
{
	public class PropertyData
	{
		internal PropertyData(string name, object value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; }

		public object Value { get; }
	}
}
